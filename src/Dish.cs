/*
 * Holds one dish's game state: its config, its readiness flags and the DishComp scene object that
 * shows it. Initialize adds the dish to the player's production list and places it on a slot
 * without marking it ready. CompleteWithoutComp, CompleteInNoTime and FinishByProduction make it
 * ready: with no scene object, spawned at a position, or spawned on a slot. TryServe checks
 * readiness before Serve frees the slot and hides the object, and all instances share one prefab
 * loaded lazily from Resources.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class Dish
{
    /// <summary>
    /// Dish ids are config ids; Type_WRONG stands for no dish.
    /// </summary>
    public enum DishType
    {
        Type_WRONG = 0,
    }

    public delegate void RunHandler(Dish d);
    public event RunHandler OnDishCompleted = null;


    /// <summary>
    /// Loaded by LoadPrefab on first need and kept for every dish; if not found it stays null and
    /// the load is retried next time.
    /// </summary>
    private static GameObject dishPrefab = null;
    /// <summary>
    /// Null until an entry point sets it; Name and Type read it unchecked and throw
    /// NullReferenceException before then.
    /// </summary>
    private DishConfig config = null;

    private DishComp comp = null;

    private bool bCooking = false;
    private bool bReadyForServe = false;
    /// <summary>
    /// Set by Serve and never cleared here.
    /// </summary>
    private bool bServed = false;
    /// <summary>
    /// Marks dishes spawned by CompleteInNoTime so Serve can tell the producing equipment to clear
    /// its product.
    /// </summary>
    public bool bCreatedInNoTime = false;

    public Equipment finalEquipment = null;


    /// <summary>
    /// Registers with the local player's dishes in production before the scene object is made;
    /// readiness stays false.
    /// </summary>
    public void Initialize(DishConfig config, SceneSlot slot)
    {
        this.config = config;

        BattleMgr.Instance.LocalPlayer().AddNewDishInProduction(this);

        CreateComp(slot);
    }

    /// <summary>
    /// Marks ready and records statistics without any scene object, so Comp stays null.
    /// </summary>
    public void CompleteWithoutComp(DishConfig config)
    {
        this.config = config;
        bCooking = false;
        bReadyForServe = true;

        BattleState.Instance.MyStatics.AddDishCompletedDirectly(this);
    }


    //直接生成成品
    public void CompleteInNoTime(DishConfig config, Vector3 pos)
    {
        this.config = config;

        // The prefab is loaded here if needed; if it cannot be found, no object is made and
        // only the flags change.
        LoadPrefab();
        if (dishPrefab != null)
        {
            GameObject doc = GameObject.Instantiate(dishPrefab) as GameObject;
            comp = doc.GetComponent<DishComp>();
            comp.gameObject.name = this.Name;
            comp.Owner = this;
            comp.InitSprite();
            comp.transform.position = pos;
            // An instant dish occupies no slot.
            comp.MySlot = null;
        }

        bCooking = false;
        bReadyForServe = true;
        bCreatedInNoTime = true;

        // Listeners run after the flags, so they already see CanBeServed as true.
        if(OnDishCompleted!=null)
        {
            OnDishCompleted(this);
        }

    }


    private void LoadPrefab()
    {
        if (dishPrefab == null)
        {
            dishPrefab = Resources.Load("Prefab/Dish/Dish_prefab2D") as GameObject;
            if (dishPrefab == null)
            {
                Logger.LogError("无法找到菜品的预制文件");
            }
        }
    }

    /// <summary>
    /// Spawns the dish object at the slot and occupies it; with no prefab nothing is made and comp
    /// stays null.
    /// </summary>
    private void CreateComp(SceneSlot slot)
    {
        LoadPrefab();

        if (dishPrefab != null)
        {
            GameObject doc = GameObject.Instantiate(dishPrefab) as GameObject;
            comp = doc.GetComponent<DishComp>();
            comp.gameObject.name = this.Name;
            comp.Owner = this;
            comp.InitSprite();
            comp.transform.position = slot.transform.position;
            comp.MySlot = slot;

            Logger.LogYellow(comp.name + " layer is " + comp.gameObject.layer);
        }
    }

    private void StopCooking()
    {
        bCooking = false;
        bReadyForServe = true;

        UIUtil.ShowToast(Name + App.StringResCtrl.GetMutiText("battle_text_9"));
        Logger.LogYellow(Name + " is ready, total time taken: " + totalTimeOfProduction);
    }

    private void Fail()
    {
        bCooking = false;
        bReadyForServe = false;
        Logger.LogRed(Name + " is over-cooked!");
    }

    /// <summary>
    /// Counts the discard, hides the object and frees its slot.
    /// </summary>
    public void Discard()
    {
        BattleState.Instance.MyStatics.OnDishDiscarded();
        Hide();
        comp.MySlot = null;
    }

    /// <summary>
    /// Returns false with a toast while not ready; otherwise serves and returns true.
    /// </summary>
    public bool TryServe()
    {
        if (!CanBeServed)
        {
            UIUtil.ShowToast(Name + App.StringResCtrl.GetMutiText("battle_text_8"));
            Logger.LogYellow("still in cooking, not ready for serve");
            return false;
        }

        Serve();
        return true;
    }

    /// <summary>
    /// Frees the slot before hiding. For an instant dish it also tells the producing equipment to
    /// clear that product, then drops the reference so this happens once.
    /// </summary>
    void Serve()
    {
        bServed = true;

        if (comp != null)
        {
            comp.MySlot = null;
        }

        // clear in no time dish
        if (bCreatedInNoTime && finalEquipment != null)
        {
            finalEquipment.ClearProductInNoTime();
            finalEquipment = null;
        }

        Hide();
    }

    public void Hide()
    {
        if (comp != null)
            comp.gameObject.SetActive(false);
    }

    public void Update()
    {

    }

    public string Name { get { return config.name; } }
    public int Type { get { return config.id; } }

    public DishConfig Config { get { return config; } }
    public DishComp Comp { get { return comp; } }

    private int quality;
    public int Quality { get { return quality; } }

    private int price;
    public int Price { get { return price; } }

    private int spicy;
    public int Spicy { get { return spicy; } set { spicy = value; } }

    public bool CanBeServed { get { return bReadyForServe; } }
    public bool IsServed { get { return bServed; } }

    List<DishConfig.ProductionStep> possibleNextSteps = new List<DishConfig.ProductionStep>();

    List<StepStatus> stepsCompleted = new List<StepStatus>();

    DishConfig.ProductionStep nextStep;

    public static int maxSpicyLevel = 5;
    public class StepStatus
    {
        public int stepIdx;
        public DishConfig.ProductionStep stepConfg;
        public float timeTaken;
        public bool bReadyGoNextStep = false;
        public bool bUseEquipment = false;
        public Equipment equipmentInUse = null;
    }

    private int curStepOrder;
    private int maxStepOrder;

    private StepStatus curStep;

    private float timeInCurrentStep;
    private float totalTimeOfProduction;

    /// <summary>
    /// With a config it records statistics, spawns on the slot, marks ready, plays the ready toast
    /// and sound, and fires OnDishCompleted. With a null config it only logs, and the dish stays
    /// unready.
    /// </summary>
    public void FinishByProduction(Production p, SceneSlot slot, DishConfig dc)
    {
        config = dc;
        if (config != null)
        {
            BattleState.Instance.MyStatics.AddDishStatics(this);
            CreateComp(slot);

            bCooking = false;
            bReadyForServe = true;

            UIUtil.ShowToast(Name + App.StringResCtrl.GetMutiText("battle_text_9"));
            App.SndMgr.Play("snd_dish_ready");

            if (OnDishCompleted != null)
            {
                OnDishCompleted(this);
            }

            // the fridge may finish the plate before the guide step is active, so advance the guide here
            if (config.id == 52001 && App.Game.NewbieGuideMgr.CurrentNewbieGuideGid == 52006 && App.Game.NewbieGuideMgr.ActiveIndex == 6)
            {
                App.Game.NewbieGuideMgr.NextStep();
            }
        }
        else
        {
            Logger.LogError("cannot create a dish by production, config is null!");
        }
    }

}
