/*
 * Implements a clickable, draggable ingredient in the battle scene, tied to one Ingredient model
 * through Owner, which must be set before Start because Start reads its config. Awake sets the
 * delivery time. Start adjusts draw order and, for config kinds 1 to 3, builds a delivery progress
 * bar and a count label. ShowPBar restarts the bar, Update advances it each frame, and HidePBar
 * closes it and tells the owner that delivery finished. A click during a fight, outside the UI,
 * puts a starter ingredient into an idle matching equipment or offers an auto-add ingredient to
 * each equipment in turn; a placed semi-product then frees its output slot and destroys this
 * object.
 */
using UnityEngine;

public class IngredientComp : DraggableObj
{
	void Awake()
	{
        DoAwake();
        // Runs after the field initializer, so the configured delivery time replaces the 10-second
        // default; Update divides elapsed time by this value to get the bar ratio.
        pbarDuration = GameConfig.ingredientDeliveryTime;
	}

	// Use this for initialization
	void Start () {
        DoStart();

        // Kinds 1 and 3 draw two sorting steps below the order their body layer started with.
        if (owner.Config.kind == 1 || owner.Config.kind == 3)
        {
            SpriteRenderer body = sprite.bodyLayer;
            body.sortingOrder -= 2;
        }

        // Cached once so that, after a successful auto-add placement, the click handler knows to
        // free the output slot and destroy this object.
        if (owner is SemiProductIngredient)
        {
            bSemiProductIngredient = true;
            Logger.Log(owner.Config.name + " bSemiProductIngredient: TRUE ");
        }
      

        // Only these kinds get the bar and label, so ShowPBar, HidePBar, Update and RefreshCount
        // repeat the same check before touching pbar_wrapper or count_wrapper.
        if( this.owner.Config.kind == 1 || this.owner.Config.kind == 2 || this.owner.Config.kind == 3)
            CreatePBar();
 	}

    public override void InitSprite()
    {
		if (trans_body != null) {
            sprite = trans_body.GetComponent<dishImage> ();
			if (sprite != null) {
                // Path example: a shop type that prints as T, ingredient id 12, and a semi-product
                // whose equipment is level 2 give Sprites/T/Ingredients/Ingredient_12_2.
                string shopTypeName = string.Concat(BattleMgr.Instance.CurrentShop.type);
                string strPath = "Sprites/" + shopTypeName + "/Ingredients/Ingredient_" + Owner.Config.id;
                SemiProductIngredient semiP = owner as SemiProductIngredient;
                if (semiP != null) {
                    strPath += "_" + (semiP.equipment.Level);
                }
                sprite.Init (strPath);
			}
		}

        // Starter and auto-add ingredients are placed by clicking, so dragging is turned off for
        // them.
        if (Owner.Config.bStarter || Owner.Config.bAutoAddToProduction)
        {
            CanDrag = false;
        }
    }

    public void SetSpriteSortingOrder(int order)
    {
        if (sprite != null)
        {
            sprite.bodyLayer.sortingOrder = order;
        }
    }

    private Ingredient owner;
    public Ingredient Owner
    {
        get
        {
            return owner;
        }
        set
        {
            owner = value;
        }
    }
    bool bSemiProductIngredient = false;

    void OnMouseUpAsButton()
    {
        // Clicks are ignored while the delivery bar is showing, so an ingredient cannot be used
        // mid-delivery.
        if (pbar_wrapper != null && pbar_wrapper.gameObject.activeSelf) return;
        // Avoid click through the UI
        if (null != UICamera.hoveredObject && null == UICamera.hoveredObject.GetComponent<UIRoot>())
            return;

		if (App.Game.NewbieGuideMgr.IsDongGuideOfExclusiveClick) {
			return;
		}

        if (!BattleMgr.Instance.IsFighting())
            return;

        if (true == NewbieGuideMgr.CheckNewbieGuide(this.gameObject.name, 0)) {
            Logger.LogNewbieGuide("ng step done!");
        }
      
        bool bSuccess = false;
        // Pulses to 1.2 scale over 0.2 s, and OnTweenComplete scales back to 1 over another 0.2 s;
        // the pulse plays whether or not the placement below succeeds.
        iTween.ScaleTo(this.gameObject, iTween.Hash("scale", new Vector3(1.2f, 1.2f, 1.2f), "easetype", iTween.EaseType.easeInOutCubic, "time", 0.2f, "oncomplete", "OnTweenComplete"));

        // A starter goes only into the first idle equipment of its configured type; on success it
        // returns early, so the semi-product cleanup below runs only after an auto-add placement.
        if (Owner.Config.bStarter)
        {
            int starterType = Owner.Config.starterEquipment;
            Equipment e = BattleMgr.Instance.CurLevelInfo.FindIdleEquipment(starterType);
            if (e != null)
            {
                bSuccess = e.PutIngredientIntoSelf(this);
                if (bSuccess)
                {
                    owner.OnSuccessfullyUsed();
                    return;
                }
            }
        }

        Logger.LogBattle("click on " + base.name);
        // Each equipment is tried in list order until one accepts; if none does, bSuccess stays
        // false and nothing more happens.
        if (Owner.Config.bAutoAddToProduction)
        {
            Logger.LogBattle("自动添加");
            foreach (Equipment equipment in BattleMgr.Instance.CurLevelInfo.Equipments)
            {
                bSuccess = equipment.PutIngredientIntoSelf(this);
                if (bSuccess)
                {
                    owner.OnSuccessfullyUsed();
                    break;
                }
            }

        }

        if (bSuccess)
        {
            // The placed semi-product leaves its output slot: the self-output count drops when the
            // equipment keeps output in itself, the slot is freed, the owner loses its link to
            // this component, and the GameObject is destroyed.
            if (bSemiProductIngredient)
            {
                SemiProductIngredient sIngredient = owner as SemiProductIngredient;
                if (sIngredient.equipment.Config.bOutputInSelf)
                {
                    sIngredient.equipment.CountOfOutputInSelf--;
                }
                sIngredient.slot.bTaken = false;
                sIngredient.slot = null;
                owner.Comp= null;
                GameObject.Destroy(this.gameObject);   
            }
        }
    }

	void OnTweenComplete()
	{
		iTween.ScaleTo(this.gameObject, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "easetype", iTween.EaseType.easeInOutCubic, "time", 0.2f));
	}

    // ingredient delivery progress bar
    ProgressWrapper pbar_wrapper;
    ProgressWrapper count_wrapper;
    /// <summary>
    /// The prefabs are static and loaded on first use, so all ingredient components share one load,
    /// while each instance still creates its own bar and label objects.
    /// </summary>
    static GameObject pbar_prefab = null;
    static GameObject count_prefab = null;
    private float pbarTime;
    private float pbarDuration = 10.0f;

    void CreatePBar()
    {
        if (pbar_prefab == null)
        {
            pbar_prefab = App.ResourceMgr.LoadRes("UI/Progress") as GameObject;
        }

        if (count_prefab == null)
        {
            count_prefab = App.ResourceMgr.LoadRes("UI/IngredientCount") as GameObject;
        }

        if (pbar_wrapper == null)
        {
            GameObject pbar_go = GameObject.Instantiate(pbar_prefab);
            pbar_wrapper = pbar_go.GetComponent<ProgressWrapper>();
            pbar_go.transform.position = this.gameObject.transform.position;
            pbar_go.name = "pbar " + gameObject.name;
            // The bar stays hidden until ShowPBar, while the count label below is shown only in
            // the daily battle types.
            pbar_wrapper.gameObject.SetActive(false);
        }

        if (count_wrapper == null)
        {
            GameObject pbar_go = GameObject.Instantiate(count_prefab);
            count_wrapper = pbar_go.GetComponent<ProgressWrapper>();
            pbar_go.transform.position = this.gameObject.transform.position;
            pbar_go.name = "count_ " + gameObject.name;
            // Fills the label with the owner's current count before deciding whether it is
            // visible.
            RefreshCount(owner.Count);
            if (BattleState.currentBattleType == BattleState.BattleType.BattleType_Daily || BattleState.currentBattleType == BattleState.BattleType.BattleType_Daily_ReEnter)
            {
                count_wrapper.gameObject.SetActive(true);
            }
            else
            {
                count_wrapper.gameObject.SetActive(false);
            }
        }
    }

    public void ShowPBar()
    {
        if( this.owner.Config.kind == 1 || this.owner.Config.kind == 2 || this.owner.Config.kind == 3)
        {
            // Resetting pbarTime restarts the bar from zero, even if it was already running.
            pbarTime = 0.0f;
            this.pbar_wrapper.gameObject.SetActive(true);
        }
    }

    public void HidePBar()
    {
        if( this.owner.Config.kind == 1 || this.owner.Config.kind == 2 || this.owner.Config.kind == 3)
        {
            this.pbar_wrapper.gameObject.SetActive(false);
            // Hiding and reporting completion happen together, so calling HidePBar directly also
            // ends the delivery on the owner.
            owner.OnDeliveryComplete();
        }
    }

    void Update()
    {
        if( this.owner.Config.kind == 1 || this.owner.Config.kind == 2 || this.owner.Config.kind == 3)
        {
            if(this.pbar_wrapper.gameObject.activeSelf)
            {
                pbarTime += Time.deltaTime;
                // Example: with a 5 s duration, 2.5 s in, ratio is 0.5 and the bar shows half.
                // Once ratio reaches 1, the bar is hidden instead, and the owner is notified only
                // once because the now-inactive bar stops this branch.
                float ratio = pbarTime / pbarDuration;
                if (ratio >= 1.0)
                {
                    HidePBar();
                }
                else
                {
                    pbar_wrapper.SetRatio(ratio);
                }
            }
        }
    }

    public void RefreshCount(int count)
    {
        if( this.owner.Config.kind == 1 || this.owner.Config.kind == 2 || this.owner.Config.kind == 3)
            count_wrapper.SetText(owner.Config.name + " X" + count);
    }

}
