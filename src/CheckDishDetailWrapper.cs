/*
 * Shows a dish's name, description, icon and required skill, then rebuilds a numbered grid of step
 * cards. Each step with an ingredient adds one card. A semi-product ingredient is expanded into
 * the steps of its semi dish, which can add ingredient cards and equipment cards. A final card
 * closes the list, and the grid is laid out and moved to the top of its panel. stepIndex carries
 * the running number through AddStepItem and AddLastStep.
 */
using UnityEngine;

public class CheckDishDetailWrapper : MonoBehaviour {


    public UIGrid stepGrid;
    public GameObject stepItem;

    public UILabel caption;
    public UILabel desc;
    public UISprite icon;
    public UILabel skillName;

    /// <summary>
    /// Number for the next card; AddStepItem increases it only after an ingredient card.
    /// </summary>
    int stepIndex = 1;

	// Use this for initialization
	void Start () {
	
	}

    /// <summary>
    /// Cards from earlier openings are removed here before the new set is added to the grid.
    /// </summary>
    void RefreshUI()
    {
        caption.text = CheckDishDetailFrame.dishCfg.name + " 详情";
        desc.text = CheckDishDetailFrame.dishCfg.desc;
        icon.spriteName = "Dish_" + CheckDishDetailFrame.dishCfg.id;

        DataSysUser userData = (DataSysUser)App.Game.DataMgr.GetDataSys(DataSysID.User);
        bool learned = userData.IsDishLearned(CheckDishDetailFrame.dishCfg.id);

        // When the dish has no required skill, the not-open text is shown and the learned state is
        // not used.
        SkillConfig skill = App.Game.GDHolder.GetDishNecessarySkill(CheckDishDetailFrame.dishCfg.id);
        if (skill != null)
        {
            skillName.text = skill.name;
            if (!learned)
            {
                skillName.text += " 未习得";
            }
        }
        else
        {
            skillName.text = "尚未开放";
        }

        // Numbering restarts at 1 on every refresh.
        stepIndex = 1;

        // Each child is detached before Destroy because Destroy takes effect at the end of the
        // frame. A child still parented would be laid out again by Reposition.
        for (int c = stepGrid.transform.childCount - 1; c >= 0; c--)
        {
            Transform child = stepGrid.transform.GetChild(c);
            child.parent = null;
            Destroy(child.gameObject);
        }


        for (int i = 0; i < CheckDishDetailFrame.dishCfg.steps.Count; i++)
        {
            var step = CheckDishDetailFrame.dishCfg.steps[i];
            // A step with ingredientID 0 adds no card, so equipment on a top-level step is not
            // shown.
            if (step.ingredientID > 0)
            {
                var ingredient = App.Game.GDHolder.GetIngredientConfig(step.ingredientID);
                if (ingredient.kind == IngredientKind.semiProduct)
                {
                    DishConfig semiDishCfg = App.Game.GDHolder.GetSemiDishConfig(step.ingredientID);

                    for (int j = 0; j < semiDishCfg.steps.Count; j++)
                    {
                        var semiStep = semiDishCfg.steps[j];
                        // 加步骤
                        int myIndex = stepIndex;
                        if (semiStep.ingredientID > 0)
                        {
                            Logger.Log ("semi ingrident " + semiStep.ingredientID);
                            AddStepItem(semiStep.ingredientID, myIndex);
                        }

                        if (semiStep.equipmentID > 0)
                        {
                            Logger.Log("semi ingrident " + semiStep.equipmentID);
                            AddStepItem(semiStep.equipmentID, myIndex, false);
                        }
                    }

                }
                else
                {
                    AddStepItem(step.ingredientID, stepIndex);
                }


            }
        }

        // The last card takes the number after the ingredient cards: three ingredient cards
        // numbered 1 to 3 give a last card of 4.
        AddLastStep();
        // The grid is laid out before it is moved, after the old cards have been detached and the
        // new ones added.
        stepGrid.Reposition();

        
        // adjust vertical position
        UIPanel panel = NGUITools.FindInParents<UIPanel>(stepGrid.gameObject);
        Vector2 viewSize = panel.GetViewSize();
        
        if (stepGrid.arrangement == UIGrid.Arrangement.Vertical && stepGrid.pivot == UIWidget.Pivot.Top)
        {
            Vector3 originLocalPos = stepGrid.transform.localPosition;
            
            // Puts the grid's top 50 units below the top of the view: a view height of 600 gives
            // 250. This applies only to a vertical grid with a top pivot.
            float newTopYPos = viewSize.y * 0.5f - 50;
            stepGrid.transform.localPosition = new Vector3(originLocalPos.x, newTopYPos, originLocalPos.z);
        }

    }


    void AddStepItem(int id, int index, bool bIngredient = true)
    {
        GameObject card = Instantiate(stepItem) as GameObject;
        DishProductionItem item = card.GetComponent<DishProductionItem>();

        if (bIngredient)
        {
            var ingredientCfg = App.Game.GDHolder.GetIngredientConfig(id);

            item.Init(ingredientCfg, index, CheckDishDetailFrame.dishCfg.shopID, true);
            stepIndex++;
        }
        else
        {

            var equipCfg = App.Game.GDHolder.GetEquipConfig(id);
            item.Init(equipCfg, index, true);
        }
        card.transform.parent = stepGrid.transform;
        // The scale and position are reset after parenting; Reposition then sets each card's place
        // in the grid.
        card.transform.localScale = new Vector3(1, 1, 1);
        card.transform.localPosition = Vector3.zero;
    }

    void AddLastStep()
    {
        GameObject card = Instantiate(stepItem) as GameObject;
        DishProductionItem item = card.GetComponent<DishProductionItem>();
        item.InitLastStep(stepIndex);
        
        card.transform.parent = stepGrid.transform;
        card.transform.localScale = new Vector3(1, 1, 1);
        card.transform.localPosition = Vector3.zero;
    }
}
