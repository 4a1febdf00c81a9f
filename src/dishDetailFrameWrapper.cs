/*
 * Fills the dish-detail panel from DishDetailFrame's static shop and dish. It sets labels for
 * name, popularity and price, a grid of staff whose chef skills list the dish, and a grid of the
 * ingredients and equipment used by the dish's production steps. RefreshUI runs on Start and again
 * whenever the frame relays a refresh message, and it clears both grids before rebuilding them.
 * TryToChangePrice passes the same dish to the price frame and opens that frame.
 */
using UnityEngine;

public class DishDetailFrameWrapper : GUIFrameWrapper
{
    public UILabel lb_name;
    public UILabel lb_price;
    public UILabel lb_popularity;
    public UIGrid ingredientGrid;
    public UIGrid chefGrid;

    // Use this for initialization
    void Start()
    {
        RefreshUI();
    }

    void RefreshUI()
    {
        // If either static is unset, the refresh stops before any label or grid changes.
        if (DishDetailFrame.currentShop == null || DishDetailFrame.currentDish == null)
        {
            Logger.LogError("EmployeeDetailFrameWrapper refreshUI error!");
            return;
        }

        // dc is looked up here but is only read later, in the ingredient loop.
        DishConfig dc = App.Game.GDHolder.GetDishConfig(DishDetailFrame.currentDish.type);

        lb_name.text = DishDetailFrame.currentDish.name + "";
        lb_popularity.text = DishDetailFrame.currentDish.popularity.ToString();
        // The price gets a dollar prefix, so 12 is shown as "$12".
        lb_price.text = "$" + DishDetailFrame.currentDish.price;

        // A refresh (after a price change) lists the chefs and ingredients anew. Destroy waits for
        // the end of the frame, so the old items are detached as well.
        foreach (UIGrid grid in new UIGrid[] { chefGrid, ingredientGrid })
        {
            for (int i = 0; i < grid.transform.childCount; i++)
            {
                Destroy(grid.transform.GetChild(i).gameObject);
            }
            grid.transform.DetachChildren();
        }

        GameObject prefab;

        prefab = Resources.Load("UI/ChefForDishItem") as GameObject;
        // A missing chef prefab returns here, after both grids were already cleared, so the panel
        // shows labels but empty grids.
        if (prefab == null)
        {
            Logger.LogError("cannot load prefab of chef for dish item");
            return;
        }

        for (int i = 0; i < DishDetailFrame.currentShop.Staff.Count; i++)
        {
            for (int k = 0; k < DishDetailFrame.currentShop.Staff[i].Data.chef_skills.Count; k++)
            {
                PBViewEmployeeSkill skill = DishDetailFrame.currentShop.Staff[i].Data.chef_skills[k];
                SkillConfig sc = App.Game.GDHolder.GetSkillConfig(skill.id);
                // A staff member gets one item for each matching dish entry, so someone who lists
                // the dish in two skills, or twice in one skill, appears more than once.
                for (int j = 0; j < sc.dishes.Count; j++)
                {
                    if (sc.dishes[j] == DishDetailFrame.currentDish.type)
                    {
                        GameObject new_obj = (GameObject)Instantiate(prefab);
                        new_obj.transform.parent = chefGrid.transform;
                        new_obj.transform.localScale = new Vector3(1f, 1f, 1f);
                        new_obj.transform.localPosition = Vector3.zero;
                        new_obj.GetComponent<ChefForDishItem>().Initialize(DishDetailFrame.currentShop.Staff[i]);

                    }
                }

            }

        }

        chefGrid.Reposition();


        prefab = Resources.Load("UI/IngredientItem") as GameObject;
        if (prefab == null)
        {
            Logger.LogError("cannot load prefab of chef for dish item");
            return;
        }

        for(int i = 0;i<dc.steps.Count;i++)
        {
            DishConfig.ProductionStep step = dc.steps[i];

            // A step can add up to two items, both from the IngredientItem prefab; an ID of zero
            // or below means that part is absent. For example, ingredientID 3 with equipmentID 0
            // adds one item.
            if (step.ingredientID > 0)
            {
                IngredientConfig ic = App.Game.GDHolder.GetIngredientConfig(step.ingredientID);

                GameObject new_obj = (GameObject)Instantiate(prefab);
                new_obj.transform.parent = ingredientGrid.transform;
                new_obj.transform.localScale = new Vector3(1f, 1f, 1f);
                new_obj.transform.localPosition = Vector3.zero;
                new_obj.GetComponent<IngredientItem>().Initialize(ic);
            }

            if (step.equipmentID > 0)
            {
                EquipmentConfig ec = App.Game.GDHolder.GetEquipConfig(step.equipmentID);

                GameObject new_obj = (GameObject)Instantiate(prefab);
                new_obj.transform.parent = ingredientGrid.transform;
                new_obj.transform.localScale = new Vector3(1f, 1f, 1f);
                new_obj.transform.localPosition = Vector3.zero;
                new_obj.GetComponent<IngredientItem>().Initialize(ec);
            }
        }


        ingredientGrid.Reposition();
        

    }

    public void TryToChangePrice()
    {
        // The dish is put on the price frame's static before activation so that the frame can read
        // it when it opens.
        ChangeDishPriceFrame.dishToChange = DishDetailFrame.currentDish;
        App.Game.GUIFrameMgr.Active(GUIFrameID.ChangeDishPriceFrame);
    }
}
