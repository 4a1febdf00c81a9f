/*
 * Builds the settings for one level of a shop: the success and failure checks, the dishes on the
 * menu, the timed list of arriving customers, and the shop's equipment and ingredients. For daily
 * levels, CreateDailyInstance runs Initialize to bind the shop and seed curRandom, sets totalTime,
 * generates customers, derives one success check from those customers, then saves the config and
 * adds an entry to the shop's history. Customers must be generated before the check is derived,
 * because the check's threshold is counted from the customers' orders. The two stored random
 * coefficients let ModifyDailyInstance rebuild customers and checks for a changed shop.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using Sandbox;

/// <summary>
/// Holds one level's settings in public fields, which are read back as a saved shop instance. The
/// checks are built from the flat SuccessChecker_/FailureChecker_ field groups.
/// </summary>
public class InstanceConfig 
{
	//几个检查器
	public int id;
	public string name;
	public float baseWaitTimeOfCustomer;
	public int shopType;
	public float totalTime;
	/// <summary>
	/// Each checker uses a group of four fields: standard (an InstancePerformanceType value),
	/// operator, value1 and value2. A negative standard makes InitCheckers skip that checker.
	/// </summary>
	public int SuccessChecker_1_standard;   
	public int SuccessChecker_1_operator;
	public int SuccessChecker_1_value1;
	public int SuccessChecker_1_value2;
	public int SuccessChecker_2_standard;
	public int SuccessChecker_2_operator;
	public int SuccessChecker_2_value1;
	public int SuccessChecker_2_value2;
	public int SuccessChecker_3_standard;
	public int SuccessChecker_3_operator;
	public int SuccessChecker_3_value1;
	public int SuccessChecker_3_value2;
	/// <summary>
	/// CreateDailyInstance sets this to -1, so daily levels get no failure checker.
	/// </summary>
	public int FailureChecker_1_standard;
	public int FailureChecker_1_operator;
	public int FailureChecker_1_value1;
	public int FailureChecker_1_value2;
	public string description;
	public int challengeType;

	public string date;

	/// <summary>
	/// Built from the flat checker fields by InitCheckers and exposed through SuccessCheckers and
	/// FailureCheckers; both stay null until InitCheckers runs.
	/// </summary>
	private List<InstancePerformanceCheck> success_checkers;
	private List<InstancePerformanceCheck> failure_checkers;
	private List<PBViewDish> dishes;
	/// <summary>
	/// Each entry is one arrival with a show-up time and its orders;
	/// CalcCustomerOccuranceForDailyInstance clears and refills this list.
	/// </summary>
	public List<CustomerOccurance> customers = new List<CustomerOccurance> ();
	public List<PBViewShopEquipment> equipments = new List<PBViewShopEquipment> ();
	public List<PBViewShopIngedient> ingredients = new List<PBViewShopIngedient> ();
	
	/// <summary>
	/// Set from the shop only when the battle type is not BattleType_Normal.
	/// </summary>
	public int viewShopID;

    public PBViewShop curShop;
    /// <summary>
    /// Seeded generator created in Initialize; GetCheckerAssitValue and CreateDailyInstance draw
    /// from it, so neither may run before Initialize.
    /// </summary>
    public BattleRandom curRandom;


    //新写的时候要加的成员
    public float customerFlowRandomCoef;
    /// <summary>
    /// Stored with customerFlowRandomCoef so that ModifyDailyInstance can rebuild the same kind of
    /// check without picking a new standard.
    /// </summary>
    public int checkerRandomCoef;

    /// <summary>
    /// Must run before any other setup: InitDishes reads curShop, and the checker helpers read
    /// curRandom, which are both assigned here.
    /// </summary>
    public virtual void Initialize(PBViewShop shop) 
	{
		// In a normal battle, viewShopID and shopType keep whatever values were already loaded
		// into the config.
		if (BattleState.currentBattleType != BattleState.BattleType.BattleType_Normal) 
		{
			viewShopID = shop.id;
			shopType = shop.type;
		}
        this.curShop = shop;
		InitCheckers ();
		InitDishes ();
        // A fresh BattleRandom is made on every Initialize call, so re-initializing throws away
        // any earlier random sequence.
        curRandom = new BattleRandom();
        curRandom.ResetRandomSeed(); //要先把所有要改的参数都设完再重置
	}

	/// <summary>
	/// Reuses the existing lists if present, so references held by callers stay the same object
	/// while the contents are rebuilt.
	/// </summary>
	public void InitCheckers() 
	{
		if (success_checkers == null)
			success_checkers = new List<InstancePerformanceCheck> ();
		else
			success_checkers.Clear ();
		
		if (failure_checkers == null)
			failure_checkers = new List<InstancePerformanceCheck> ();
		else
			failure_checkers.Clear ();

		// Checker 1 is always considered, including in daily and build modes.
		if (SuccessChecker_1_standard >= 0) 
		{
			InstancePerformanceCheck c = new InstancePerformanceCheck();
			c.standard = SuccessChecker_1_standard;
			c.comparator = SuccessChecker_1_operator;
			c.value1 = SuccessChecker_1_value1;
			c.value2 = SuccessChecker_1_value2;
			success_checkers.Add(c);
		}
		// Daily levels and the build state stop after checker 1, so checkers 2 and 3 and the
		// failure checker are never added there, even when their standards are 0 or more.
		if (BattleState.currentBattleType == BattleState.BattleType.BattleType_Daily || BattleState.currentBattleType == BattleState.BattleType.BattleType_Daily_ReEnter)
            return;
        if(App.Game.GameStateMgr.ActiveState is BuildState)
            return;
		if (SuccessChecker_2_standard >= 0) 
		{
			InstancePerformanceCheck c = new InstancePerformanceCheck();
			c.standard = SuccessChecker_2_standard;
			c.comparator = SuccessChecker_2_operator;
			c.value1 = SuccessChecker_2_value1;
			c.value2 = SuccessChecker_2_value2;
			success_checkers.Add(c);
		}
		if (SuccessChecker_3_standard >= 0) 
		{
			InstancePerformanceCheck c = new InstancePerformanceCheck();
			c.standard = SuccessChecker_3_standard;
			c.comparator = SuccessChecker_3_operator;
			c.value1 = SuccessChecker_3_value1;
			c.value2 = SuccessChecker_3_value2;
			success_checkers.Add(c);
		}
		// The failure checker is added only when the early returns above did not fire.
		if (FailureChecker_1_standard >= 0) 
		{
			InstancePerformanceCheck c = new InstancePerformanceCheck();
			c.standard = FailureChecker_1_standard;
			c.comparator = FailureChecker_1_operator;
			c.value1 = FailureChecker_1_value1;
			c.value2 = FailureChecker_1_value2;
			failure_checkers.Add(c);
		}

	}

	/// <summary>
	/// Copies the shop's menu into a new list. curShop must be set first, or the AddRange on its
	/// menu will fail.
	/// </summary>
	void InitDishes()
	{
		//初始化客户需要的信息：食物
		dishes = new List<PBViewDish>();
        PBViewShop shop = curShop;
		dishes.AddRange (shop.dishesOnMenu);
	}

	/// <summary>
	/// Rebuilds a saved daily level after the shop has changed. It reuses the stored coefficients
	/// in place of new random draws, then saves again.
	/// </summary>
	public void ModifyDailyInstance(PBViewShop shop)
	{
        // Customers are rebuilt first because CalcCheckerForDailyInstance counts its threshold
        // from the current customers.
        CalcCustomerOccuranceForDailyInstance(shop, customerFlowRandomCoef); //这个函数保证了在应该为空的时候customers也为空
        CalcCheckerForDailyInstance(checkerRandomCoef);
        InitCheckers();
        // description holds only the customer count, written as a string.
        description = "" + customers.Count;
        equipments.Clear();
        equipments.AddRange (shop.equipments);
        ingredients.Clear();
        ingredients.AddRange(shop.ingredients);

        // Saved under the current save slot, so it replaces that slot's stored instance for this
        // level.
        SaveLoadMgr.SaveShopInstance(App.Game.currentSaveSlotId, this);
    }

    /// <summary>
    /// bNextDay only chooses whether the level's name uses the next day's date string or the
    /// current one.
    /// </summary>
    public static InstanceConfig CreateDailyInstance(PBViewShop shop, bool bNextDay = false)
    {
        DataSysUser dataSys = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;

        // Initialize runs before totalTime is set, but totalTime is not read until the customer
        // calculation further down.
        InstanceConfig config = new InstanceConfig();
        config.Initialize(shop);
        config.baseWaitTimeOfCustomer = GameConfig.customerBasicWaitDuration;
        // Turns off the failure checker; InitCheckers skips any negative standard.
        config.FailureChecker_1_standard = -1;
        config.totalTime = GameConfig.totalTimeForDailyMode;
        // Shortens the first days of year 1, month 1: day 1 gets 45 and days 2 to 9 get 60. From
        // day 10 on, the default from GameConfig applies.
        if(App.Game.World.Year == 1 && App.Game.World.Month == 1)
        {
            if (App.Game.World.Day <= 1)
            {
                config.totalTime = 45;
            }
            else if(App.Game.World.Day < 10)
            {
                config.totalTime = 60;
            }
        }

       // The coefficient is stored so that ModifyDailyInstance can later build the customer flow
       // from the same value.
       config.customerFlowRandomCoef = dataSys.GetCustomerFlowRandomCoef();       
        config.CalcCustomerOccuranceForDailyInstance(shop, config.customerFlowRandomCoef);

        CityBlock block = App.Game.World.GetCityByID(shop.cityID).GetBlockByID(shop.blockID);

        // On day 1 of the first month, every arrival earlier than 5 is pushed back by 5. A
        // scripted first customer is then put at index 0 with a show-up time of 5. For example, an
        // arrival at 3.2 moves to 8.2, and one at 6.0 stays where it is.
        if (App.Game.World.year == 1 && App.Game.World.month == 1 && App.Game.World.day == 1)
        {
            foreach (var item in config.customers)
            {
                if (item.timeShowup < 5f)
                {
                    item.timeShowup += 5f;
                }
            }

            // The scripted customer orders a single fixed dish type with no special behavior, and
            // is chosen at random from the residents of the shop's block.
            CustomerOccurance firstCustomer = new CustomerOccurance();
            firstCustomer.customerID = block.GetRandomResidentId();
            firstCustomer.dishWishType = 0;
            firstCustomer.dishesWanted.Add(52001);
            firstCustomer.timeShowup = 5f;
            firstCustomer.specialBehavior = 0;
            config.customers.Insert(0, firstCustomer);
        }
        // Set after the day-1 insert, so the count includes the scripted customer.
        config.description = "" + config.customers.Count;

        // The bounds 0 and total - 1 match the eight InstancePerformanceType values before
        // IPT_End, so the draw picks which kind of check the level uses.
        int total = 8;
        config.checkerRandomCoef = config.curRandom.RandomInt(0, total - 1);

        // Runs after the customers are built, because the threshold in value2 is counted from
        // their orders.
        config.CalcCheckerForDailyInstance(config.checkerRandomCoef);
        config.InitCheckers();               
	    config.equipments.Clear();
        config.equipments.AddRange(shop.equipments);
        config.ingredients.Clear();
        config.ingredients.AddRange(shop.ingredients);

        // The same string names the config and the history entry, which is how the two are
        // matched.
        string nameStr = bNextDay ? App.Game.World.GetNextDateTimeString() : App.Game.World.GetDateTimeString();
        config.name = nameStr;

        // A new history entry starts at zero stars and is added every time this method runs.
        ShopInstanceStatus status = new ShopInstanceStatus ();
        status.instanceName = nameStr;
        status.stars = 0;
        shop.instanceHistory.Add (status);

        SaveLoadMgr.SaveShopInstance(App.Game.currentSaveSlotId, config);
        return config;
    }    
    /// <summary>
    /// Fills checker 1 only. standard picks the check type, value1 picks its target and value2 is
    /// the threshold. For coins (standard 0) with a reference of 120 and a hardness of 2: the
    /// modifier is 2*5=10, mod_1 is -1, so value2 = 110. For angry customers (standard 4), the
    /// reference is 1, mod_1 is +1, so with hardness 2, value2 = 3.
    /// </summary>
    void CalcCheckerForDailyInstance(int standard)
    {
        this.SuccessChecker_1_standard = standard;
        this.SuccessChecker_1_operator = this.GetCheckerOperator(SuccessChecker_1_standard);
        this.SuccessChecker_1_value1 = this.GetCheckerAssitValue(SuccessChecker_1_standard);
        // The hardness comes from UnityEngine.Random and not from curRandom, so repeating the same
        // coefficient does not fix this part of the threshold.
        int temp_1 = this.GetCheckerHardnessModifier(SuccessChecker_1_standard);
        // Operator 4 (biggerEqual) is subtracted. For the Less types that makes the target tighter; for the
        // rest, the harder modifier raises it.
        int mod_1 = this.SuccessChecker_1_operator == (int)Condition.Comparator.biggerEqual ? -1 : 1;
        this.SuccessChecker_1_value2 = this.GetRefValue2ForChecker(SuccessChecker_1_standard, SuccessChecker_1_value1) + mod_1 * temp_1;
        // A threshold is never below 1.
        this.SuccessChecker_1_value2 = Mathf.Max(1, SuccessChecker_1_value2);

        if (this.SuccessChecker_1_operator == (int)Condition.Comparator.smaller && this.SuccessChecker_1_value2 == 0)
        {
            Logger.LogError("无效的参数");
        }
    }
	/// <summary>
	/// Fills all three success checkers. A checker that shares its standard with another is chained
	/// to it; a checker with its own standard gets an independent threshold.
	/// </summary>
	void CalcSuccessCheckersForDailyInstance()
	{
        //这个函数已经废弃
        SuccessChecker_1_standard = curRandom.RandomInt(0, 7); 
        SuccessChecker_2_standard = curRandom.RandomInt(0, 7);
        SuccessChecker_3_standard = curRandom.RandomInt(0, 7); 

        SuccessChecker_1_operator = GetCheckerOperator(SuccessChecker_1_standard);
        SuccessChecker_2_operator = GetCheckerOperator(SuccessChecker_2_standard);
        SuccessChecker_3_operator = GetCheckerOperator(SuccessChecker_3_standard);

        SuccessChecker_1_value1 = GetCheckerAssitValue(SuccessChecker_1_standard);
        SuccessChecker_2_value1 = GetCheckerAssitValue(SuccessChecker_2_standard);
        SuccessChecker_3_value1 = GetCheckerAssitValue(SuccessChecker_3_standard);
        
        // When all three standards are equal, each later threshold moves one Value2Modifier step
        // in the operator's direction. For coins: value2_1 = ref - hardness*5, then value2_2 =
        // value2_1 - 5 and value2_3 = value2_2 - 5, each clamped to at least 1.
        if (SuccessChecker_1_standard == SuccessChecker_2_standard && SuccessChecker_2_standard == SuccessChecker_3_standard)
        {
            //情况1：全一样就算计数器，三更比一更难

            int mod = this.GetCheckerHardnessModifier(this.SuccessChecker_1_standard);
            int value2_mod = this.SuccessChecker_1_operator == (int)Condition.Comparator.biggerEqual ? -1 : 1;
            mod *= value2_mod;

            this.SuccessChecker_1_value2 = this.GetRefValue2ForChecker(this.SuccessChecker_1_standard, this.SuccessChecker_1_value1) + mod;
            this.SuccessChecker_1_value2 = Mathf.Max(1, this.SuccessChecker_1_value2);

            // Only checker 1's hardness roll is used here; checkers 2 and 3 are offsets from it.
            this.SuccessChecker_2_value2 = this.SuccessChecker_1_value2 + value2_mod * this.GetCheckerValue2Modifier(this.SuccessChecker_1_standard);
            this.SuccessChecker_2_value2 = Mathf.Max(1, this.SuccessChecker_2_value2);

            this.SuccessChecker_3_value2 = this.SuccessChecker_2_value2 + value2_mod * this.GetCheckerValue2Modifier(this.SuccessChecker_1_standard);
            this.SuccessChecker_3_value2 = Mathf.Max(1, this.SuccessChecker_3_value2);
        }
        else if (SuccessChecker_1_standard == SuccessChecker_2_standard || SuccessChecker_2_standard == SuccessChecker_3_standard || SuccessChecker_1_standard == SuccessChecker_3_standard)
        {
            //情况2：有两个一样就先默认为1， 一样的两个(按先后顺序)，难度由前到后增加，不一样的那个随机数生成
            this.SuccessChecker_1_value2 = 1;
            // These 1s are defaults that every branch below overwrites.
            this.SuccessChecker_2_value2 = 1;
            this.SuccessChecker_3_value2 = 1;

            // The pair that shares a standard is chained, with the earlier one as the base, and
            // the odd one out gets its own reference and hardness.
            if (SuccessChecker_1_standard == SuccessChecker_2_standard) 
            {
                int mod_1 = this.GetCheckerHardnessModifier(this.SuccessChecker_1_standard);
                int value2_mod_1 = this.SuccessChecker_1_operator == (int)Condition.Comparator.biggerEqual ? -1 : 1;
                mod_1 *= value2_mod_1;

                this.SuccessChecker_1_value2 = this.GetRefValue2ForChecker(this.SuccessChecker_1_standard, this.SuccessChecker_1_value1) + mod_1;
                this.SuccessChecker_1_value2 = Mathf.Max(1, this.SuccessChecker_1_value2);

                this.SuccessChecker_2_value2 = this.SuccessChecker_1_value2 + value2_mod_1 * this.GetCheckerValue2Modifier(this.SuccessChecker_1_standard);
                this.SuccessChecker_2_value2 = Mathf.Max(1, this.SuccessChecker_2_value2);

                int mod_2 = this.GetCheckerHardnessModifier(this.SuccessChecker_3_standard);
                int value2_mod_2 = this.SuccessChecker_3_operator == (int)Condition.Comparator.biggerEqual ? -1 : 1;
                mod_2 *= value2_mod_2;
                this.SuccessChecker_3_value2 = this.GetRefValue2ForChecker(this.SuccessChecker_3_standard, this.SuccessChecker_3_value1) + mod_2;
                this.SuccessChecker_3_value2 = Mathf.Max(1, this.SuccessChecker_3_value2);
            }
            else if (SuccessChecker_2_standard == SuccessChecker_3_standard)
            {
                // Here checker 2 is the base of the pair and checker 1 is the independent one.
                int mod_1 = this.GetCheckerHardnessModifier(this.SuccessChecker_2_standard);
                int value2_mod_1 = this.SuccessChecker_2_operator == (int)Condition.Comparator.biggerEqual ? -1 : 1;
                mod_1 *= value2_mod_1;

                this.SuccessChecker_2_value2 = this.GetRefValue2ForChecker(this.SuccessChecker_2_standard, this.SuccessChecker_2_value1) + mod_1;
                this.SuccessChecker_2_value2 = Mathf.Max(1, this.SuccessChecker_2_value2);

                this.SuccessChecker_3_value2 = this.SuccessChecker_2_value2 + value2_mod_1 * this.GetCheckerValue2Modifier(this.SuccessChecker_2_standard);
                this.SuccessChecker_3_value2 = Mathf.Max(1, this.SuccessChecker_3_value2);

                int mod_2 = this.GetCheckerHardnessModifier(this.SuccessChecker_1_standard);
                int value2_mod_2 = this.SuccessChecker_1_operator == (int)Condition.Comparator.biggerEqual ? -1 : 1;
                mod_2 *= value2_mod_2;
                this.SuccessChecker_1_value2 = this.GetRefValue2ForChecker(this.SuccessChecker_1_standard, this.SuccessChecker_1_value1) + mod_2;
                this.SuccessChecker_1_value2 = Mathf.Max(1, this.SuccessChecker_1_value2);
            }
            else
            {
                // The remaining case is checker 1 equal to checker 3: checker 3 is chained to
                // checker 1 and checker 2 stands alone.
                int mod_1 = this.GetCheckerHardnessModifier(this.SuccessChecker_1_standard);
                int value2_mod_1 = this.SuccessChecker_1_operator == (int)Condition.Comparator.biggerEqual ? -1 : 1;
                mod_1 *= value2_mod_1;

                this.SuccessChecker_1_value2 = this.GetRefValue2ForChecker(this.SuccessChecker_1_standard, this.SuccessChecker_1_value1) + mod_1;
                this.SuccessChecker_1_value2 = Mathf.Max(1, this.SuccessChecker_1_value2);

                this.SuccessChecker_3_value2 = this.SuccessChecker_1_value2 + value2_mod_1 * this.GetCheckerValue2Modifier(this.SuccessChecker_1_standard);
                this.SuccessChecker_3_value2 = Mathf.Max(1, this.SuccessChecker_3_value2);

                int mod_2 = this.GetCheckerHardnessModifier(this.SuccessChecker_2_standard);
                int value2_mod_2 = this.SuccessChecker_2_operator == (int)Condition.Comparator.biggerEqual ? -1 : 1;
                mod_2 *= value2_mod_2;
                this.SuccessChecker_2_value2 = this.GetRefValue2ForChecker(this.SuccessChecker_2_standard, this.SuccessChecker_2_value1) + mod_2;
                this.SuccessChecker_2_value2 = Mathf.Max(1, this.SuccessChecker_2_value2);
            }
        }
        else
        {
            //情况3：全不一样，那么就三个都随机

            int mod_1 = this.GetCheckerHardnessModifier(this.SuccessChecker_1_standard);
            // Each of the three standards is different, so each checker gets its own reference
            // value and hardness roll.
            int value2_mod_1 = this.SuccessChecker_1_operator == (int)Condition.Comparator.biggerEqual ? -1 : 1;
            mod_1 *= value2_mod_1;

            this.SuccessChecker_1_value2 = this.GetRefValue2ForChecker(this.SuccessChecker_1_standard, this.SuccessChecker_1_value1) + mod_1;
            this.SuccessChecker_1_value2 = Mathf.Max(1, this.SuccessChecker_1_value2);

            int mod_2 = this.GetCheckerHardnessModifier(this.SuccessChecker_2_standard);
            int value2_mod_2 = this.SuccessChecker_2_operator == (int)Condition.Comparator.biggerEqual ? -1 : 1;
            mod_2 *= value2_mod_2;
            this.SuccessChecker_2_value2 = this.GetRefValue2ForChecker(this.SuccessChecker_2_standard, this.SuccessChecker_2_value1) + mod_2;
            this.SuccessChecker_2_value2 = Mathf.Max(1, this.SuccessChecker_2_value2);

            int mod_3 = this.GetCheckerHardnessModifier(this.SuccessChecker_3_standard);
            int value2_mod_3 = this.SuccessChecker_3_operator == (int)Condition.Comparator.biggerEqual ? -1 : 1;
            mod_3 *= value2_mod_3;
            this.SuccessChecker_3_value2 = this.GetRefValue2ForChecker(this.SuccessChecker_3_standard, this.SuccessChecker_3_value1) + mod_3;
            this.SuccessChecker_3_value2 = Mathf.Max(1, this.SuccessChecker_3_value2);
        }
        
        if(( (this.SuccessChecker_1_operator == (int)Condition.Comparator.smaller) && (this.SuccessChecker_1_value2 == 0))
            || ((this.SuccessChecker_2_operator == (int)Condition.Comparator.smaller) && (this.SuccessChecker_2_value2 == 0))
            || ((this.SuccessChecker_3_operator == (int)Condition.Comparator.smaller) && (this.SuccessChecker_3_value2 == 0)))
        {
            Logger.LogError("无效的参数");
        }
    }

    //value2参考值: value2决定的是参照值。譬如做菜数这种情况下，就是在这个数值的基础上获得奖励。
    int GetRefValue2ForChecker(int standard, int value1)
    {
        App.Game.DataMgr.GetDataSys(DataSysID.User);
        // Computes the base threshold before hardness is applied. It first estimates the most
        // dishes the main-queue equipment can produce in totalTime, then counts or sums the
        // customers' orders up to that limit. Standards with no branch return 0.
        int referenceValue = 0;
        Dictionary<int, int> equip_outputSteps = new Dictionary<int, int>();        // 装备产出一个菜需要的产出步数
        Dictionary<int, int> equip_outputLiveSteps = new Dictionary<int, int>();    // 装备产出一个菜需要的产出步数(除以产出个数)
        int totalOutputSteps = 0;
        

        // Only equipment whose config has bMainQueue set adds to the output estimate.
        foreach (var item in this.curShop.equipments)
        {


            EquipmentConfig config = App.Game.GDHolder.GetEquipConfig (item.type);
            if (config.bMainQueue) {
                ObjectLevelConfig levelConfig = App.Game.GDHolder.GetObjectLevelConfig (config.id, item.level);
                // Per unit of time, one level produces objectCount times outputCount divided by
                // productionStepTime. For example, 2 objects, 3 outputs and a step time of 2 give
                // 3, and over a totalTime of 60 that is 180 steps.
                float outputSteps = levelConfig.objectCount * levelConfig.outputCount / levelConfig.productionStepTime;
                float outputLiveSteps = levelConfig.objectCount / levelConfig.productionStepTime;

                int s = Mathf.FloorToInt(outputSteps*this.totalTime);
                // The key is the equipment type, so two main-queue items of the same type would
                // make Dictionary.Add throw.
                equip_outputSteps.Add(item.type, s);

                int l = Mathf.FloorToInt(outputLiveSteps * this.totalTime);
                equip_outputLiveSteps.Add(item.type, l);
                totalOutputSteps += s;
            }

        }

        int tipperNum = 3;
        float survival = 1.5f;
        // The division by tipperNum is integer division, done before the float division. With
        // totalOutputSteps 180: 180/3 = 60, 60/1.5 = 40, ceiling 40. With 100: 100/3 = 33, 33/1.5
        // = 22.
        int tipperIdeal = Mathf.CeilToInt(totalOutputSteps / tipperNum / survival);

        int validCount = 0;

        // Standard 0 sums the menu price of each wanted dish, up to totalOutputSteps dishes. Once
        // cookCount passes the limit, break leaves only the inner loop, but every later customer
        // also breaks on its first dish, so no more prices are added.
        if (standard == 0) 
        {
            int shopTotInc = 0;

            int cookCount = 0;
            foreach (var item in this.customers)
            {
                foreach (var item_dish in item.dishesWanted)
                {
                    cookCount += 1; //本关的最大有效做菜数
                    if (cookCount > totalOutputSteps) 
                    {
                        break;
                    }
                    // A wanted dish that is not on the menu adds nothing to the sum.
                    foreach (var item_on_menu in this.curShop.dishesOnMenu)
                    {
                       
                        if (item_dish == item_on_menu.type)
                        {
                            shopTotInc += item_on_menu.price;
                        }
                    }
                }
            }

            referenceValue = shopTotInc;
        }
        else if (standard == 1)
        {
            // Standard 1 counts how often the dish in value1 is ordered. validCount counts
            // customers, not dishes, and the loop stops after totalOutputSteps + 1 customers have
            // been counted.
            foreach (var item in this.customers)
            {
                foreach (var item_dish in item.dishesWanted)
                {
                    if (item_dish == value1)
                    {                        
                        referenceValue += 1;
                    }
                }

                validCount += 1;
                if (validCount > totalOutputSteps)
                {
                    break;
                }
            }

        }
        else if (standard == 2)
        {
            // Standard 2 counts each step that uses ingredient value1, including the steps one
            // level down inside a semi-product, with the same customer cap as standard 1.
            foreach (var item in this.customers)
            {
                foreach (var item_dish in item.dishesWanted)
                {
                    DishConfig dConfig = App.Game.GDHolder.GetDishConfig (item_dish);
                    foreach (var step in dConfig.steps)
                    {
                        if (step.ingredientID == value1)
                        {
                            referenceValue += 1;
                        }

                        // A semi-product's own recipe is checked only one level deep;
                        // semi-products inside it are not followed.
                        if (step.ingredientID > 0 && App.Game.GDHolder.GetIngredientConfig(step.ingredientID).kind == IngredientKind.semiProduct)
                        {
                            DishConfig semiConfig = App.Game.GDHolder.GetSemiDishConfig(step.ingredientID);
                            foreach (var step_in in semiConfig.steps)
                            {
                                if (step_in.ingredientID == value1)
                                {
                                    referenceValue += 1;
                                }
                            }
                        }
                    }


                }

                validCount += 1;
                if (validCount > totalOutputSteps)
                {
                    break;
                }
            }
        }
        else if (standard == 3)
        {
            // Standard 3 is the tip estimate, but never more than the number of customers.
            referenceValue = Mathf.Min(tipperIdeal, this.customers.Count);
        }
        else if (standard == 4)
        {
            // Standards 4 and 5 start from a threshold of 1, before hardness is added.
            referenceValue = 1;
        }
        else if(standard == 5)
        {           
            referenceValue = 1;
        }
        else if(standard == 6)
        {
            // Standard 6 works like standard 2 but matches on equipmentID, so each recipe step run
            // on equipment value1 counts once.
            foreach (var item in this.customers)
            {
                for (int i = 0; i < item.dishesWanted.Count; i++)
                {
                    int item_dish = item.dishesWanted[i];
                    DishConfig dConfig = App.Game.GDHolder.GetDishConfig(item_dish);
                    for (int k = 0; k < dConfig.steps.Count; k++)
                    {
                        DishConfig.ProductionStep step = dConfig.steps[k];
                        if (step.equipmentID == value1)
                        {
                            referenceValue += 1;
                        }

                        if (step.ingredientID > 0 && App.Game.GDHolder.GetIngredientConfig(step.ingredientID).kind == IngredientKind.semiProduct)
                        {
                            DishConfig semiConfig = App.Game.GDHolder.GetSemiDishConfig(step.ingredientID);
                            for (int j = 0; j < semiConfig.steps.Count; j++)
                            {
                                var step_in = semiConfig.steps[j];
                                if (step_in.equipmentID == value1)
                                {
                                    referenceValue += 1;
                                }
                            }
                            
                        }
                    }
                    
                }

                validCount += 1;
                if (validCount > totalOutputSteps)
                {
                    break;
                }
            }
        }
        else if(standard == 7)
        {
            // Standard 7 takes its base from the hardness count constant instead of from
            // customers.
            referenceValue = GameConfig.checkerHardnessCount;
        }

        Logger.LogYellow("value2: " + referenceValue);
        return referenceValue;
    }

    /// <summary>
    /// Maps a standard to its comparator. Coins, dishes, ingredients, customers served and
    /// equipment use biggerEqual. Angry customers, burned dishes and discarded dishes use smaller.
    /// </summary>
    int GetCheckerOperator(int standard)
    {
        int cur_opr = -1;
        // Enum.Parse of a numeric string gives that number even if no name matches. So IPT_End, or
        // any other value outside the cases, leaves the result at -1.
        InstancePerformanceType kind = (InstancePerformanceType)System.Enum.Parse(typeof(InstancePerformanceType), standard.ToString());
        switch (kind)
        {
            case InstancePerformanceType.IPT_CoinsMade:
                cur_opr = (int)Condition.Comparator.biggerEqual;
                break;
            case InstancePerformanceType.IPT_DishCompleted:
                cur_opr = (int)Condition.Comparator.biggerEqual;
                break;
            case InstancePerformanceType.IPT_IngedientUsed:
                cur_opr = (int)Condition.Comparator.biggerEqual;
                break;
            case InstancePerformanceType.IPT_CustomersServed:
                cur_opr = (int)Condition.Comparator.biggerEqual;
                break;
            case InstancePerformanceType.IPT_EquipUsed:
                cur_opr = (int)Condition.Comparator.biggerEqual;
                break;
            case InstancePerformanceType.IPT_AngryCustomers:
                cur_opr = (int)Condition.Comparator.smaller;
                break;
            case InstancePerformanceType.IPT_DishesBurned:
                cur_opr = (int)Condition.Comparator.smaller;
                break;
            case InstancePerformanceType.IPT_DishDiscard:
                cur_opr = (int)Condition.Comparator.smaller;
                break;
        }

        return cur_opr;
    }

    /// <summary>
    /// Returns a hardness level times the per-type step. With no special case, the level is
    /// Random.Range(0, checkerHardnessCount), which is 0 to count-1 because the int overload
    /// excludes the maximum.
    /// </summary>
    int GetCheckerHardnessModifier(int standard)
    {
        //0 指的是最简单的难度，数值越大，难度越大

        int hardness = UnityEngine.Random.Range(0, GameConfig.checkerHardnessCount);

        //第一年第一个月中，难度逼近最大值GameConfig.checkerHardnessCount
        if (App.Game.World.Year == 1)
        {
            // Year 1, month 1 forces the highest level: count-1 up to day 10, and from day 11
            // count-1 with a further one added when World.Dice(30) succeeds, so the level can
            // reach count itself.
            if (App.Game.World.Month == 1)
            {
                if (App.Game.World.Day < 11)
                {
                    hardness = GameConfig.checkerHardnessCount - 1;
                }
                else
                {
                    hardness = GameConfig.checkerHardnessCount - 1;
                    if (World.Dice(30)) hardness++;
                }
            }
            //之后才逐渐开始降低，但是第二个月不会降到底，所以会比接下来的月份稍困难
            else
            {
                // Later months of year 1 subtract Month/4 or Month/4+1 from count-1, with 0 as the
                // lowest result. With a count of 5: month 2 gives 4 or 3, and month 8 gives 2 or
                // 1. From year 2 on, only the uniform roll above applies.
                int randMax = App.Game.World.Month / 4 + 2;
                int range = UnityEngine.Random.Range(App.Game.World.Month / 4, randMax) ;
                hardness = GameConfig.checkerHardnessCount - 1 - range;
                if (hardness < 0)
                    hardness = 0;
            }
        }

        // With coins, for example, level 3 gives 3*5 = 15.
        return hardness * GetCheckerValue2Modifier(standard);
    }

    /// <summary>
    /// Size of one hardness step for a standard: 5 for coins and 1 for every other value, including
    /// values without a case.
    /// </summary>
    int GetCheckerValue2Modifier(int standard)
    {
        int mod = 1;
        InstancePerformanceType kind = (InstancePerformanceType)System.Enum.Parse(typeof(InstancePerformanceType), standard.ToString());
        switch (kind)
        {
            case InstancePerformanceType.IPT_CoinsMade:
                mod = 5;
                break;
            case InstancePerformanceType.IPT_DishCompleted:
                mod = 1; //需要增加的菜品数
                break;
            case InstancePerformanceType.IPT_IngedientUsed:
                mod = 1;
                break;
            case InstancePerformanceType.IPT_CustomersServed:
                mod = 1;
                break;
            case InstancePerformanceType.IPT_EquipUsed:
                mod = 1;
                break;
            case InstancePerformanceType.IPT_AngryCustomers:
                mod = 1;
                break;
            case InstancePerformanceType.IPT_DishesBurned:
                mod = 1;
                break;
            case InstancePerformanceType.IPT_DishDiscard:
                mod = 1;
                break;
        }

        return mod;
    }

    /// <summary>
    /// Picks the target for a check: a menu dish type for DishCompleted, an ingredient of a random
    /// menu dish for IngedientUsed, or equipment of a random menu dish for EquipUsed. Every other
    /// standard gets -1. The draws use curRandom.
    /// </summary>
    int GetCheckerAssitValue(int standard)
    {
        int value = -1;
        DataSysUser dataSys = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
        InstancePerformanceType kind = (InstancePerformanceType)System.Enum.Parse(typeof(InstancePerformanceType), standard.ToString());
        switch(kind)
        {   

            case InstancePerformanceType.IPT_DishCompleted:
                // Whether both bounds of RandomInt can be drawn depends on BattleRandom; the same
                // call pattern is used for the ingredient and equipment lists below.
                int dishIdx = curRandom.RandomInt(0, this.curShop.dishesOnMenu.Count - 1); 
                value = this.curShop.dishesOnMenu[dishIdx].type;
                break;
            // This case declares idx, dishType and dConfig; the EquipUsed case uses them again,
            // since all the cases share one scope.
            case InstancePerformanceType.IPT_IngedientUsed:
                int idx = curRandom.RandomInt(0, this.curShop.dishesOnMenu.Count - 1); 
                int dishType = this.curShop.dishesOnMenu[idx].type;
                DishConfig dConfig = App.Game.GDHolder.GetDishConfig(dishType);
                List<int> ing_used = dataSys.GetIngredientUsedForDish(dConfig);
                idx = curRandom.RandomInt(0, ing_used.Count - 1);
                value = ing_used[idx];
                break;
            case InstancePerformanceType.IPT_EquipUsed:
                idx = curRandom.RandomInt(0, this.curShop.dishesOnMenu.Count - 1); 
                dishType = this.curShop.dishesOnMenu[idx].type;
                dConfig = App.Game.GDHolder.GetDishConfig(dishType);
                List<int> equipment_used = dataSys.GetEquipmentUsedForDish(dConfig);
                idx = curRandom.RandomInt(0, equipment_used.Count - 1);
                value = equipment_used[idx];
                break;
        }

        return value;
    }

	#region customer occurance

    /// <summary>
    /// Fills customers with evenly spaced arrivals. Each gets a resident, ordered dishes chosen
    /// from menu preference and price, and possibly a special behavior. A random share of each
    /// window of arrivals is then pulled close to one anchor customer in time.
    /// </summary>
    void CalcCustomerOccuranceForDailyInstance(PBViewShop shop, float randomCoef)
    {
        DataSysUser dataSys = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
        CityBlock block = App.Game.World.GetCityByID(shop.cityID).GetBlockByID(shop.blockID);
        
        // With totalTime 60 and a flow of 0.25, the raw count is 15; two additionalCustomer
        // effects with param1 1 each make it 17.
        float shopCustomerFlow = dataSys.GetShopCustomerFlow(shop.id, randomCoef);
        int occuranceCount = Mathf.FloorToInt(this.totalTime * shopCustomerFlow); //这是客户总数的原始数据

        int customerIncValue = 0;
        foreach (var s in shop.effects)
        {
            if (s.effectType == ShopEffectType.additionalCustomer)
            {
                customerIncValue += (int)s.param1;
            }
        }

        //最终计算客户个数
        occuranceCount = Mathf.Max(0, occuranceCount + customerIncValue);

        Logger.LogYellow("店铺的客流数据 " + occuranceCount);

        // Arrivals are spaced by totalTime/count: 60/17 is about 3.53. With a count of 0 this is
        // infinite, but then the loop below never runs, so the value is not used.
        float timeDelta = this.totalTime / occuranceCount;
        float deltaCheck = 0;
        int index = 0;
        Sandbox.Character pc = dataSys.viewUser.myCharacter;
        int customerMod = 0;
        this.customers.Clear();
        index = 0;
        // Each pass appends one customer. deltaCheck grows by timeDelta each pass, so the
        // customers start out in order of arrival time.
        while (index < occuranceCount)
        {
            CustomerOccurance instanceCustomer = new CustomerOccurance();

            //只是为了获取当前城市的社会关系从而判断客户是否与玩家有关，次数增加到5次
            int check = 0;
            int residentID = 0;
            bool IsHuman = false;
            // Looks for a resident who is not already a customer, preferring one related to the
            // player.
            while (!IsHuman)
            {
                residentID = block.GetRandomResidentId();
                bool bCounted = false;
                foreach (var item in customers)
                {
                    if (item.customerID == residentID)
                    {
                        bCounted = true;
                    }
                }
                // A related resident who is not a duplicate is taken at once. An unrelated one who
                // is not a duplicate is taken on the 5th try, when check is no longer below 5.
                // Duplicates are refused until check exceeds 5, so the 6th try takes any resident.
                check++;
                Sandbox.Character character = App.Game.World.GetCharacterByID(residentID);
                if (App.Game.World.GetRelationOf2Char(pc, character) == null && !bCounted && check < 5)
                {
                    continue;
                }
                else if(!bCounted || check > 5)
                {
                    IsHuman = true;
                }
            }




            instanceCustomer.customerID = residentID;
            // Each menu dish starts at a wish of 100. The resident's favorite dish adds 100 and
            // their disliked dish takes off 100. Otherwise a favorite ingredient adds 30, a
            // disliked one takes off 10, and if neither is present 1 to 9 is added at random.
            Sandbox.Character resident = App.Game.World.GetCharacterByID(residentID);

            List<BattleMgr.DishWish> wishes = new List<BattleMgr.DishWish>();
            //根据本关Shop的菜谱设置客户的意愿

            foreach (PBViewDish d in Dishes)
            {
                // wishDesc stays 0 unless one of the rules below sets it to 1, 2 or 3.
                BattleMgr.DishWish wish = new BattleMgr.DishWish();
                wish.wish = 100;
                wish.dishID = d.type;
                if (d.type == resident.favoriteDish)
                {
                    wish.wish += 100;
                    wish.wishDesc = 1; //这道菜让人非常想点
                }
                else if (d.type == resident.dislikeDish)
                {
                    wish.wish -= 100;
                }
                else
                {
                    if(App.Game.GDHolder.IsDishContainsIngredient(d.type, resident.favoriteIngredient))
                    {
                        wish.wish += 30;
                        wish.wishDesc = 2; //这道菜的主要食材让人有点想点
                    }
                    else if (App.Game.GDHolder.IsDishContainsIngredient(d.type, resident.dislikeIngredient))
                    {
                        wish.wish -= 10;
                    }
                    else
                    {
                        wish.wish += UnityEngine.Random.Range(1, 10);
                    }
                }

                //价格影响魅力值的计算  
                float minus = 1.0f - (1.0f * ( d.price - d.basePrice) / d.basePrice);
                // With base price 10 and priceSensitivity 50: price 10 gives minus 1 and adds 50;
                // price 15 gives 0.5 and adds 25; price 30 gives -1 and m -0.5, and a negative m
                // is doubled, so -100.
                float coef = resident.priceSensitivity / 100.0f;
                float m =  (minus * coef); //居民对这道菜的计算

                int priceImp = minus >= 0 ? Mathf.FloorToInt(m * 100) : Mathf.FloorToInt(m * 200);
                wish.wish += priceImp;

                // A price at twice the base or more sets the wish to 0, so the dish is dropped
                // from the list.
                if(minus <= -1.0f)
                {
                    wish.wish = 0;
                }
                            
                // The price reason is shown only when no preference reason was already set.
                if(priceImp > 20 && wish.wishDesc == 0)
                {
                    wish.wishDesc = 3;
                }

                // Only dishes with a positive wish can be ordered.
                if (wish.wish > 0)
                    wishes.Add(wish);
            }

            //这里利用了C#的delegate机制进行排序
            wishes.Sort (BattleMgr.DishWish.CompareWish);
            //控制客人平均想吃的菜数
            int occuranceMax = 1;
            // Orders per customer: 2 when a 30 roll succeeds, otherwise 3 when a 10 roll succeeds,
            // otherwise 1. The result is then limited to the number of wanted dishes.
            if (World.Dice(30))
                occuranceMax = 2;
            else if (World.Dice(10))
                occuranceMax = 3;

            //曾经日常关卡无法选择customer类型的原因：occuranceMax==0；
            if (wishes.Count == 0)
            {
                // A customer with no wanted dishes is still added, with no orders and no special
                // behavior from the block below.
                Logger.LogBattle(resident.GetFullName() + "没有想点的");
                occuranceMax = 0;
            }
            else
            {
                // dishWishType takes the reason from the first wish after sorting.
                instanceCustomer.dishWishType = wishes[0].wishDesc;                
            }

            if (occuranceMax > wishes.Count)
                occuranceMax = wishes.Count;

            // Orders are taken from the front of the sorted wishes.
            for (int i = 0; i < occuranceMax; i++)
            {   
                //增加到具体的关卡配置的显示订单的部分，这部分对于一个具体的店铺来说是不变的
                BattleMgr.DishWish wish = wishes[i];
                instanceCustomer.dishesWanted.Add (wish.dishID);
            }
            
            //定义instanceCustomer到达店铺的时间
            instanceCustomer.timeShowup = deltaCheck;

            // Special behaviors are rolled only for customers who have at least one order.
            if (wishes.Count > 0)
            {
                //---设定该instanceCustomer所含的超级行为
                if (World.Dice(App.Game.World.currentWorldEffect.customerSpecialBehaviorPossibilityThreshold))
                {
                    // The rolled behavior becomes 0 when the user's bCustomerBehavior flag is off.
                    // Once customerMod passes 2 it becomes 1.
                    instanceCustomer.specialBehavior = dataSys.GetRandomCustomerBehaviorID();
                    if (!dataSys.viewUser.bCustomerBehavior)
                    {
                        instanceCustomer.specialBehavior = 0;
                    }
                    // customerMod goes up only for behavior 7, so after three such customers every
                    // later roll that gets this far is made behavior 1.
                    if (customerMod > 2)
                    {
                        instanceCustomer.specialBehavior = 1;
                    }
                    // Behavior 5 needs two or more orders and is dropped for a single order.
                    // Behavior 6 trims the order to its first dish. Behavior 7 swaps the order for
                    // one dish that is not on the menu.
                    if ((instanceCustomer.specialBehavior == 5) && (instanceCustomer.dishesWanted.Count == 1))
                    {
                        instanceCustomer.specialBehavior = 0;
                    }
                    else if ((instanceCustomer.specialBehavior == 6) && (instanceCustomer.dishesWanted.Count > 1))
                    {
                        for (int i = instanceCustomer.dishesWanted.Count - 1; i >= 1; i--)
                        {
                            instanceCustomer.dishesWanted.RemoveAt(i);
                        }
                    }
                    else if ((instanceCustomer.specialBehavior == 7))
                    {
                        instanceCustomer.dishesWanted.Clear();
                        int idx = dataSys.GetRandomDishNotOnMenu(this.curShop);
                        instanceCustomer.dishesWanted.Add(idx);
                        customerMod++;
                    }
                }
                else
                {
                    // Customers without a rolled behavior can become takeout (99), but only if the
                    // user's bTakeoutOrder flag is set and the takeout roll succeeds.
                    instanceCustomer.specialBehavior = 0;
                    if (dataSys.viewUser.bTakeoutOrder 
                        && World.Dice(App.Game.World.currentWorldEffect.customerIsTakeOutOrderPossibility))
                    {
                        instanceCustomer.specialBehavior = 99;
                    }
                }
            }
            
            //为了获取各种特殊订单的配置而强行修改解锁全新订单种类的数据
            if (index == 0 && App.Game.World.Day == 5)
            {
                // Days 5 to 8 check only World.Day, not the month or year. On those days the first
                // customer's behavior and order are overwritten: day 5 only while the takeout
                // guide has not been played, and days 6, 7 and 8 always.
                if (!App.Game.NewbieGuideMgr.bTakeOutNBPlayed) //第一次教学
                {
                    instanceCustomer.specialBehavior = 99;
                    instanceCustomer.dishesWanted.Clear();
                    instanceCustomer.dishesWanted.Add(52001);
                }
            }
            else if (index == 0 && App.Game.World.Day == 6)
            {
                instanceCustomer.specialBehavior = 1;
                instanceCustomer.dishesWanted.Clear();
                instanceCustomer.dishesWanted.Add(52001);
            }
            else if (index == 0 && App.Game.World.Day == 7)
            {
                instanceCustomer.specialBehavior = 5;
                instanceCustomer.dishesWanted.Clear();
                instanceCustomer.dishesWanted.Add(52001);
                instanceCustomer.dishesWanted.Add(52204);
            }
            else if (index == 0 && App.Game.World.Day == 8)
            {
                instanceCustomer.specialBehavior = 2;
                instanceCustomer.dishesWanted.Clear();
                instanceCustomer.dishesWanted.Add(52001);
            }

            // Overrides on the first customer apply even when it had no wishes.
            customers.Add (instanceCustomer);
            deltaCheck += timeDelta;
            index++;
        }

		Logger.Log("customers成员数量 " + this.customers.Count);

        #region 客户加速到达算法

        #region 高频率客户

        //第一批连续客户间的间隔
        int section = UnityEngine.Random.Range(3, 7);
        //劈割除的总的间隔数量
        int region = occuranceCount / section;

        // section is 3 to 6 windows of region customers each. With 17 customers and section 4,
        // region is 4, the windows are 0-3, 4-7, 8-11 and 12-15, and customer 16 is not touched.
        int randomSec = 0;
        index = 0;
        //最前方的若干连续客户         
        while (index < section && occuranceCount > 0)
        {
            // Since section*region is never more than the count, every window index is in range.
            // With fewer customers than section, region is 0 and the windows do nothing.
            int firCheck = index * region;
            // The anchor is a random customer inside the current window.
            randomSec = UnityEngine.Random.Range(0, region) + firCheck;            
            if (randomSec >= occuranceCount)
            {
                randomSec = occuranceCount - 1;
            }

            CustomerOccurance customer_show = customers[randomSec];

            // Each other customer in the window has a 50% chance to be moved to within 0.1 of the
            // anchor's time, either before or after it.
            for (int k = 0; k < region ; k++)
            {
                int secondCheck = firCheck + k;
                if(secondCheck >= occuranceCount)
                {
                    secondCheck = occuranceCount - 1;
                }
                // The list is not re-sorted afterwards, so neighbouring entries can be out of time
                // order, and a customer moved before an anchor at 0 gets a negative time.
                if(secondCheck != randomSec)
                {
                    CustomerOccurance customer_near = customers[secondCheck];
                    //50%概率进入连锁
                    if (World.Dice(50))
                    {
                        if (World.Dice(50))
                        {
                            customer_near.timeShowup = customer_show.timeShowup + UnityEngine.Random.Range(0.0f, 0.1f);
                        }
                        else
                        {
                            customer_near.timeShowup = customer_show.timeShowup - UnityEngine.Random.Range(0.0f, 0.1f);
                        }
                    }
                }
            }

            index++;
        }

        #endregion

        #endregion
    }

	#endregion
	
	/// <summary>
	/// Logs the level name, total time and customer count.
	/// </summary>
	public void Print()
	{
        Logger.Log("level " + this.name + ": total time " + this.totalTime + 
            " total customer " + this.customers.Count);
	}

	/// <summary>
	/// Both checker lists are null until InitCheckers has run.
	/// </summary>
	public List<InstancePerformanceCheck> SuccessCheckers
	{
		get{ return success_checkers; }
	}

	public List<InstancePerformanceCheck> FailureCheckers
	{
		get { return failure_checkers; }
	}

	public List<PBViewDish> Dishes
	{
		get{ return dishes; }
	}
    
    /// <summary>
    /// Returns the price of the first menu dish with this type, or 0 if there is none. dishes must
    /// be filled by Initialize first.
    /// </summary>
    public int GetDishPrice(int dishType)
    {
        int price = 0;

        foreach (var item in dishes)
        {
             if (item.type == dishType)
            {
                price = item.price;
                break;
            }
        }

        return price;
    }

	/// <summary>
	/// The numbers 0 to 7 are the standard values used throughout; GetRefValue2ForChecker branches
	/// on them directly.
	/// </summary>
	public enum InstancePerformanceType
	{
		IPT_CoinsMade,
		IPT_DishCompleted,
		IPT_IngedientUsed,
		IPT_CustomersServed,
		IPT_AngryCustomers,
		IPT_DishesBurned,
        IPT_EquipUsed,
        IPT_DishDiscard,

        /// <summary>
        /// IPT_End (8) has no case in the switches, so it maps to operator -1, step size 1 and
        /// target -1.
        /// </summary>
        IPT_End,
	};

	/// <summary>
	/// One arrival in a level; CalcCustomerOccuranceForDailyInstance builds them.
	/// </summary>
	public class CustomerOccurance 
	{
		public int customerID;
		/// <summary>
		/// Time from the start of the level. The day-1 scripted setup in CreateDailyInstance can
		/// move it later by 5.
		/// </summary>
		public float timeShowup;
		public int dishWishType;
        /// <summary>
        /// Values set in this file are 0 for none, 1, 2, 5, 6 and 7 from the behavior roll or the
        /// scripted days, and 99 for takeout.
        /// </summary>
        public int specialBehavior;
        public float timeWaited;
        //这里存储的是菜的type
		public List<int> dishesWanted = new List<int>();
	}

	/// <summary>
	/// The comparator holds a Condition.Comparator value; value1 is the target dish, ingredient or equipment, or
	/// -1; value2 is the threshold.
	/// </summary>
	public class InstancePerformanceCheck
	{
		/// <summary>
		/// Copied from the flat SuccessChecker_ and FailureChecker_ fields by InitCheckers.
		/// </summary>
		public int standard;
		public int comparator;
		public int value1;
		public int value2;
	}

}
