/*
 * Drives one diner, or a takeout order when specialBehavior is 99, through a status machine from
 * prepare to deactive, and keeps its order, mood, payment and reputation effects. Initialize works
 * out the patience thresholds and the order, then builds or reuses the scene component. Update is
 * called once per tick with a fixed 0.034 step. It advances the prepare, waiting and
 * prepareToLeave statuses, and SetState runs the side effects of each transition. Serving goes
 * through FeedWithDishDirectly, which shrinks the order and, once it is complete, moves the diner
 * to prepareToLeave, where SetState calls Pay. The static chat fields are shared by every
 * Customer, so only one waiting chat runs at a time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Customer
{
    public delegate void GetServedHandler();
    public delegate void GetAngryHandler();
    /// <summary>
    /// Receives the final amount after personality modifiers and shop promotions have been applied
    /// in Pay.
    /// </summary>
    public delegate void PayHandler( int price );

    /// <summary>
    /// Update acts only on prepare, waiting and prepareToLeave. The other statuses are entered
    /// through SetState or StartWait calls made from outside Update.
    /// </summary>
    public enum Status {
        prepare,
        moving,
        waiting,
        prepareToLeave,
        leaving,
        deactive
    };

    /// <summary>
    /// SetExpression casts these values to int for comp.SetMoodTex, so their order matters. While
    /// waiting, the mood steps Satisfied, Normal, Bored, Angry, and each served dish steps it one
    /// place back.
    /// </summary>
    public enum ExpressionType {
        Exp_Normal,
        Exp_Bored,
        Exp_Angry,
        Exp_Sad,
        Exp_Satisfied,
    };

    /// <summary>
    /// StartFeedback casts these values to int for comp.PlayFeedbackAnim, so their order matters.
    /// </summary>
    public enum Feedback{
        FAnim_Great,
        FAnim_Delighted,
        FAnim_Nod,
        FAnim_Surprise,
        FAnim_Dislike,
        FAnim_Sayno,
        FAnim_Refuse
    };

    /// <summary>
    /// Pairs the two customers in one scripted dialog. stepIndex indexes dialogText.ScenarioLines
    /// and starts at 1.
    /// </summary>
    public struct CustomerChat {
        public Customer c1;
        public Customer c2;
        public int stepIndex;
        public ScenarioConfig dialogText; //剧情
    }

    /// <summary>
    /// For a takeout order this is the shared takeOutScreen object, which is not destroyed when the
    /// order deactivates in Daily modes.
    /// </summary>
    CustomerComp comp;
    PeopleConfig config;
	/// <summary>
	/// Entries are removed as they are served. If the list is empty when StartWait runs, the diner
	/// goes straight to prepareToLeave.
	/// </summary>
	public List<DishConfig> dishesWanted = new List<DishConfig>();
	/// <summary>
	/// Checked only when a served dish is not found in dishesWanted. Matches here are not added to
	/// dishesGot, so Pay does not charge for them.
	/// </summary>
	public List<DishConfig> additionalDishesWanted = new List<DishConfig> ();
    /// <summary>
    /// Snapshot of the order as resolved in CalcDishesWanted, before any dish is served.
    /// </summary>
    List<DishConfig> dishesWantedBackup = new List<DishConfig>();
	/// <summary>
	/// Pay sums the prices of these dishes. An empty list at timeout also triggers the relation and
	/// reputation loss in Daily mode.
	/// </summary>
	public List<Dish> dishesGot = new List<Dish>();
	/// <summary>
	/// Patience in timeInCurrentStatus units. OnGotOneDish extends it by 5 for each partial serve.
	/// </summary>
	float totalWaitTime = 0f;
	/// <summary>
	/// These three thresholds are compared against the remaining wait time, totalWaitTime minus
	/// timeInCurrentStatus, not against the elapsed time.
	/// </summary>
	float waitTimeSatisfied = 0f;
	float waitTimeNormalMood = 0f;
	float waitTimeBored = 0f;
	float satisfiedValueByTime = 0f;
	float satisfiedValueByFood = 0f;
	float totalSatisfiedValue = 0f;
    float reputationCaused = 0f;
    /// <summary>
    /// Running sum of every ChangeReputation delta for this diner, broadcast in
    /// BattleEarnReputationMsg.
    /// </summary>
    int totalReputationGot = 0;
    /// <summary>
    /// Reset to 0 on every real status change and advanced by a fixed 0.034 per Update, regardless
    /// of frame time.
    /// </summary>
    float timeInCurrentStatus = 0f;
    /// <summary>
    /// FeedWithDishDirectly refuses every dish while this is false.
    /// </summary>
    bool bWaiting = false;
    Status status = Status.prepare;
    Status last_status = Status.prepare;
    ExpressionType last_expression = ExpressionType.Exp_Normal;
    ExpressionType expression = ExpressionType.Exp_Normal;
    Feedback last_feedBack = Feedback.FAnim_Great;
    Feedback feedBack = Feedback.FAnim_Great;
    /// <summary>
    /// Holds the last ChangeReputation delta and is shown by ShowLeaveEffect in Pay.
    /// </summary>
    int reputationDelta = 0;
    int payPrice = 0;
    BattleMgr battleMgr;
    /// <summary>
    /// Picks the queue slot in TryGotoWaitPos, and is passed to LoseCustomersInQueue and
    /// ClearCustomerInQueueForModeDaily.
    /// </summary>
    public int queueId = 0;
    public event GetServedHandler OnGetServed;
    public event GetAngryHandler OnGetAngry;
    public event PayHandler OnPay;
    Sandbox.Character character;
    /// <summary>
    /// Selects the greeting in HandleSocialWhileWaiting: 0 gives a relation-based greeting, 1 and 2
    /// mention a favourite dish or ingredient, and 3 remarks on the price.
    /// </summary>
    public int dishWishType = 0;
    /// <summary>
    /// Static, so one flag covers all customers. It is set when a chat starts and cleared only when
    /// a customer is deactivated in Daily modes.
    /// </summary>
    static bool bInteractiveStarted = false;
    static public CustomerChat currentChat;
    Customer customerBeingInteractWith;
    public int beatTimes = 0;
    public int maxBeatTimes = 3;  //能够打顾客的最高次数
    /// <summary>
    /// Set by GotBeaten, which also sends the diner to prepareToLeave.
    /// </summary>
    public bool bBeaten = false;
    /// <summary>
    /// 0 = 普通顾客 99 = 外卖订单顾客
    /// 1 = 没有耐心的
    /// 2 = 没钱的顾客
    /// 3 = 今天发财的顾客
    /// 4 = 喊有蟑螂的顾客
    /// 5 = 按顺序点菜
    /// 6 = 不管给什么样的菜都行
    /// 7 = 点特别的菜的
    /// </summary>
    public int specialBehavior = 0;
    /// <summary>
    /// Set by the behavior 7 greeting when any wanted dish is missing from the shop menu.
    /// UpdateWaiting then leaves after 1.5 in Daily modes.
    /// </summary>
    public bool bShouldLeaveSinceDishNotOnMenu = false;

    /// <summary>
    /// Set to true whenever SetState enters prepareToLeave.
    /// </summary>
    public bool bAnimBeforeLeavePlayed { get; set; }

    /// <summary>
    /// Order matters here. specialBehavior and config must be set before CalcWaitTime, which reads
    /// them for the patience modifier and the personality ratios, and before CreateComp, which
    /// picks the takeout object from specialBehavior. The diner stays in prepare until Update finds
    /// a slot.
    /// </summary>
    public void Initialize(PeopleConfig conf, BattleMgr mgr, InstanceConfig.CustomerOccurance co)
    {
        beatTimes = 0;
        bBeaten = false;
        specialBehavior =  co.specialBehavior;
        config = conf;
        battleMgr = mgr;
        CalcWaitTime(mgr.CurInstance.baseWaitTimeOfCustomer, co);
        CalcDishesWanted(co);
        CreateComp();
        dishWishType = co.dishWishType;
    }

    /// <summary>
    /// Leaves config unset, so it relies on specialBehavior being 99: for any other value, the mood
    /// ratios and Name read config. This overload skips prepare and moving, goes straight to
    /// waiting and refreshes the order display without calling StartWait, so no greeting is shown.
    /// </summary>
    public void Initialize(BattleMgr mgr, InstanceConfig.CustomerOccurance co)
    {
        specialBehavior = co.specialBehavior;
        battleMgr = mgr;
        CalcWaitTime(mgr.CurInstance.baseWaitTimeOfCustomer, co);
        CalcDishesWanted(co);
        CreateComp();
        dishWishType = co.dishWishType;
        bWaiting = true;
        SetState(Status.waiting);
        comp.RefreshDishesWanted();
    }

    /// <summary>
    /// Swaps the shared screen sprite to the closed box. The completion banner appears only if at
    /// least one dish was delivered.
    /// </summary>
    private void CloseTakeOutBox() {
        if (IsTakeOutOrder)
        {
            SpriteRenderer sr = GameObject.Find("takeOutScreen").GetComponent<SpriteRenderer>();
            Sprite s = Resources.Load<Sprite>("Sprites/" + BattleMgr.Instance.CurrentShop.type + "/takeOutBox_close");
            sr.sprite = s;

            this.comp.CloseTakeOutBox();
            if (dishesGot.Count > 0)
            {
                BattleUIFrame.Instance.StartShowTakeOutComplete();
            }

            Logger.Log("外卖订单关闭， 播放离场动画");
        }    
    }


	/// <summary>
	/// In Challenge mode, which has no queues, the diner takes any free slot. Otherwise, the slot
	/// is chosen by queueId. With no slot, the diner stays in prepare and retries on the next
	/// update.
	/// </summary>
	private void TryGotoWaitPos()
	{
        if (this.comp == null)
        {
            return;
        }

        if (BattleState.currentBattleType == BattleState.BattleType.BattleType_Challenge)
        {
            var slot = LevelInfo.FindEmptyCustomerSlot();
            if (slot != null)
            {
                // Places the body at the slot's entry path and stores the slot position as the
                // destination before switching to moving.
                comp.transform.position = slot.in_path.transform.position;
                comp.waitPos = slot.transform.position;
                comp.MySlot = slot;
                SetState(Status.moving);
            }
        }
        else
        {
            var slot = LevelInfo.GetCustomerQueueSlot(queueId, BattleMgr.Instance.CustomerQueueCount);
            if (slot != null)
            {
                comp.transform.position = slot.in_path.transform.position;
                comp.waitPos = slot.transform.position;
                comp.MySlot = slot;
                SetState(Status.moving);
            }
        }
	}

	/// <summary>
	/// A diner whose order resolved to no dishes leaves at once, without a greeting or a mood
	/// reset.
	/// </summary>
	public void StartWait()
	{
		if (dishesWanted.Count > 0) {
			bWaiting = true;
			CalcInitialExpression ();
			SetState (Status.waiting);
            HandleSocialWhileWaiting();
        } else {
			SetState (Status.prepareToLeave);
		}
	}

    /// <summary>
    /// In Challenge mode, whose customers have no world character, the only greeting is the
    /// delivery line, shown for challenge type 1. The social logic runs for the other battle types.
    /// </summary>
    void HandleSocialWhileWaiting() {
        if (BattleState.currentBattleType == BattleState.BattleType.BattleType_Challenge)
        {
            if (BattleMgr.Instance.CurInstance.challengeType == 1)
            {
                comp.ShowTalk("这是外卖订单，老板速度啊");
            }
            return;
        }

        // 以下为社交逻辑
        DataSysUser dataSysUser = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;

        // character is assigned only in Daily modes by CalcWaitTime, so it can be null in other
        // modes.
        Sandbox.Relation rela = Sandbox.World.instance.GetRelationOf2Char(character, dataSysUser.viewUser.myCharacter);

        string talk = "";
        bool canSkip = true;
        // For a plain wish, a known diner greets only when relationType is above 1. A stranger
        // gets a relationship created and a first-meeting line.
        if (dishWishType == 0)
        {
            if (character != null)
            {
                if (rela != null)
                {
                    if (rela.relationType > 1)
                    {
                        talk = "老板你好";
                    }
                }
                else
                {
                    // 认识
                    character.CreateRelationshipWith(dataSysUser.viewUser.myCharacter);
                    talk = "初次见面";
                }
            }
        }
        else
        {
            if (dishWishType == 1 || dishWishType == 2)
            {
                if (character != null)
                {
                    bool bAlreadyTalk = false;
                    // The loop does not break, so the last wanted dish that matches the favourite
                    // supplies the text. With no match, the favourite ingredient is named instead.
                    foreach (var d in dishesWanted)
                    {
                        if (d.id == character.favoriteDish)
                        {
                            bAlreadyTalk = true;
                            talk = "哇，有我喜欢的" + d.name;
                        }
                    }

                    if (!bAlreadyTalk)
                    {
                        IngredientConfig conf = App.Game.GDHolder.GetIngredientConfig(character.favoriteIngredient);
                        talk = "不错，有我喜欢的" + conf.name;
                    }
                }
            }
            else if (dishWishType == 3)
            {
                // Shown immediately and also kept as talk, so it appears again at the end unless a
                // special behavior replaces it.
                comp.ShowTalk("这个好便宜啊");
                talk = "这个好便宜啊";
            }

            // 是否已经认识
            if (rela == null)
            {
                // 认识
                character.CreateRelationshipWith(dataSysUser.viewUser.myCharacter);
                talk = "初次见面";
            }
        }

        // Each special behavior replaces whatever greeting was chosen above and makes the bubble
        // non-skippable.
        if (specialBehavior == 1)
        {
            talk = "请快点儿，我赶时间";
            canSkip = false;
        }
        else if (specialBehavior == 2)
        {
            talk = "我没有钱，行行好吧";
            canSkip = false;
        }
        else if (specialBehavior == 3)
        {
            talk = "今天发财了";
            canSkip = false;
        }
        else if (specialBehavior == 4) 
        {
            talk = "快看，这店里有蟑螂！";
            // The returned count of queued customers who left is reported only when it is above
            // zero. This behavior also lowers the player relation by 10.
            int l = BattleMgr.Instance.LoseCustomersInQueue(queueId, 5);
            if (l > 0)
            {
                UIUtil.ShowToast(l + "位还在排队的顾客被吓跑了");
            }
            canSkip = false;

            Sandbox.World.instance.ChangeRelationValueOf2Char(character, dataSysUser.viewUser.myCharacter, -10);
        }
        else if (specialBehavior == 5)
        {
            talk = "请按我点的顺序做";
            canSkip = false;
        }
        else if (specialBehavior == 6)
        {
            talk = "随便给我啥都行";
            canSkip = false;
        }
        else if (specialBehavior == 7)
        {
            talk = "我就喜欢这个";
            canSkip = false;
            bShouldLeaveSinceDishNotOnMenu = false;

            // Stops at the first wanted dish missing from dishesOnMenu. The flag is reset first,
            // so a repeated greeting recomputes it.
            foreach (DishConfig d in dishesWanted)
            {
                bool bFound = false;
                foreach (PBViewDish vd in BattleMgr.Instance.CurrentShop.dishesOnMenu)
                {
                    if (vd.type == d.id)
                    {
                        bFound = true;
                    }
                }

                if (!bFound)
                {
                    Logger.LogYellow("不售卖 " + d.name);
                    bShouldLeaveSinceDishNotOnMenu = true; 
                    break;
                }
            }
        }

        // An empty talk string, as for a stranger-free plain wish with no special behavior, shows
        // no bubble.
        if (talk.Length > 0)
        {
            comp.ShowTalk(talk, canSkip);
        }
    }

    /// <summary>
    /// Starts a newbie guide for behaviors 1, 5 and 2 the first time each is seen. Takeout orders
    /// (99) and plain diners (0) are ignored.
    /// </summary>
    public void OnTalkVisible()
    {
        Logger.LogYellow("显示问候 " + specialBehavior);
        if (specialBehavior > 0 && specialBehavior != 99)
        {
            Logger.Log(Name + " is doing behavior " + specialBehavior);
            if (specialBehavior == 1 && !App.Game.NewbieGuideMgr.specialBehaviorNBGPlayed[specialBehavior])
            {
                App.Game.NewbieGuideMgr.ActiveGuides(52014);
            }

            if (specialBehavior == 5 && !App.Game.NewbieGuideMgr.specialBehaviorNBGPlayed[specialBehavior])
            {
                App.Game.NewbieGuideMgr.ActiveGuides(52015);
            }

            if (specialBehavior == 2 && !App.Game.NewbieGuideMgr.specialBehaviorNBGPlayed[specialBehavior])
            {
                App.Game.NewbieGuideMgr.ActiveGuides(52017);
            }
        }
    }

	private void CalcInitialExpression()
	{
		SetExpression (ExpressionType.Exp_Normal);
	}

    /// <summary>
    /// A takeout order reuses the scene's takeOutScreen object, adds CustomerComp only if it is
    /// missing, and opens the box sprite. Dine-in diners get a freshly built 2D character.
    /// </summary>
    private void CreateComp()
    {
        GameObject go = null;
        if (IsTakeOutOrder)
        {
            go = GameObject.Find("takeOutScreen");
            comp = go.GetComponent<CustomerComp>();
            if (comp == null)
            {
                comp = go.AddComponent<CustomerComp>();
            }

            SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
            Sprite s = Resources.Load<Sprite>("Sprites/" + BattleMgr.Instance.CurrentShop.type + "/takeOutBox_open");
            sr.sprite = s;
        }
        else
        {
            go = Char2D.CreateCharacterWithBodyParam(Vector3.zero, Config);
            comp = go.AddComponent<CustomerComp>();
            comp.name = Name;
            comp.gameObject.name = Name;
            if (App.Game.World.year == 1 && App.Game.World.month == 1 && App.Game.World.day == 2)
            {
                comp.gameObject.name = "顾客";
            }
        }

        // Owner is assigned before Init so the component can reach this Customer during its
        // initialisation.
        comp.Owner = this;
        comp.Init();
    }

    /// <summary>
    /// Unknown dish ids are logged and skipped, so the order can shrink, even to nothing, which
    /// makes StartWait send the diner away at once.
    /// </summary>
    private void CalcDishesWanted(InstanceConfig.CustomerOccurance co)
    {
        dishesWanted.Clear();
        for (int i = 0; i < co.dishesWanted.Count; i++)
        {
            DishConfig dc = App.Game.GDHolder.GetDishConfig(co.dishesWanted[i]);
            if (dc != null)
            {
                dishesWanted.Add(dc);
                Logger.LogBattle(Name + " wants " + dc.name);
            }
            else
            {
                Logger.LogError("cannot find dish " + co.dishesWanted[i] + " for customer " + Name);
            }
        }

        dishesWantedBackup.Clear();
        dishesWantedBackup.AddRange(dishesWanted);

        additionalDishesWanted.Clear();
        // The gift dish goes only to dine-in diners, during buy-and-give, in that one shop type.
        if (BattleMgr.Instance.IsDoingBuyAndGive && co.specialBehavior != 99 && BattleMgr.Instance.CurrentShop.type == 40003)
        {
            DishConfig giftDish = App.Game.GDHolder.GetDishConfig(52001);
            additionalDishesWanted.Add(giftDish);
        }
    }

	/// <summary>
	/// Example: a base of 30 in Daily mode plus a disposition gap of 40 from max_disposition gives
	/// 30 + 40/10 = 34. Behavior 1 then multiplies that total by its configured waitTimeModifier.
	/// </summary>
	private void CalcWaitTime(float totalTime, InstanceConfig.CustomerOccurance co)
	{
        totalWaitTime = totalTime;

        if (BattleState.currentBattleType == BattleState.BattleType.BattleType_Daily || BattleState.currentBattleType == BattleState.BattleType.BattleType_Daily_ReEnter)
        {
            // This is the only place character is assigned, so outside Daily modes it stays null
            // for the social and chat code.
            character = App.Game.World.GetCharacterByID(co.customerID);
            if (character != null)
            {
                float wrByDis = (Sandbox.Character.max_disposition - character.disposition) / 10f;
                totalWaitTime += wrByDis;
            }
        }

        if (specialBehavior == 1)
        {
            CustomerSpecialBehaviorConfig cfg = App.Game.GDHolder.GetCustomerSpecialBehavior(co.specialBehavior);
            totalWaitTime *= cfg.waitTimeModifier;
        }

		// Satisfied
		float ratioSatisfied = GetSatisfiedMoodRatio();
		waitTimeSatisfied = totalWaitTime * (1f - ratioSatisfied);
		// Normal
		float ratioNormal = GetCommonMoodRatio();
		waitTimeNormalMood = totalWaitTime * (1f - ratioNormal);
		// Bored
		float ratioBored = GetBoredMoodRatio();
		waitTimeBored = totalWaitTime * (1f - ratioBored);

        Logger.LogBattle("wait time for " + Name + " total " + totalWaitTime + " (s " + waitTimeSatisfied + ", n " + waitTimeNormalMood + ", b " + waitTimeBored + ")");
	}

	/// <summary>
	/// Takeout orders and personalities outside 0 to 3 keep the default ratio. A higher ratio gives
	/// a smaller threshold, so that mood lasts longer.
	/// </summary>
	float GetSatisfiedMoodRatio()
	{
        float r = 0.33f;
        if (!IsTakeOutOrder)
        {
            switch (Personality)
            {
                case 0:
                    r = 0.33f;
                    break;
                case 1:
                    r = 0.50f;
                    break;
                case 2:
                    r = 0.25f;
                    break;
                case 3:
                    r = 0.15f;
                    break;
            }
        }

		return r;
	}

	float GetCommonMoodRatio()
	{
        float r = 0.67f;
        if (!IsTakeOutOrder)
        {
            switch (Personality)
            {
                case 0:
                    r = 0.67f;
                    break;
                case 1:
                    r = 0.80f;
                    break;
                case 2:
                    r = 0.70f;
                    break;
                case 3:
                    r = 0.50f;
                    break;
            }
        }

		return r;
	}

	float GetBoredMoodRatio()
	{
        float r = 0.67f;
        if (!IsTakeOutOrder)
        {
            switch (Personality)
            {
                case 0:
                    r = 0.60f;
                    break;
                case 1:
                    r = 0.70f;
                    break;
                case 2:
                    r = 0.50f;
                    break;
                case 3:
                    r = 0.40f;
                    break;
            }
        }

		return r;
	}

    float GetSadMoodRatio()
	{
        float r = 0.67f;
        if (!IsTakeOutOrder)
        {
            switch (Personality)
            {
                case 0:
                    r = 0.60f;
                    break;
                case 1:
                    r = 0.70f;
                    break;
                case 2:
                    r = 0.50f;
                    break;
                case 3:
                    r = 0.40f;
                    break;
            }
        }

		return r;
	}

	/// <summary>
	/// A repeated state returns early, so the Pay and removal side effects run once per transition.
	/// comp.OnStatusChange is notified before those side effects.
	/// </summary>
	public void SetState(Status newState)
	{
        if (status == newState)
        {
            return;
        }

		last_status = status;
		status = newState;
		timeInCurrentStatus = 0f;

        if (this.comp != null)
        {
            comp.OnStatusChange();
        }

        if (BattleState.currentBattleType == BattleState.BattleType.BattleType_Daily || BattleState.currentBattleType == BattleState.BattleType.BattleType_Daily_ReEnter)
        {
            if (newState == Status.prepareToLeave)
            {
                // Entering prepareToLeave is where payment happens, so every path that ends
                // service, including timeout and GotBeaten, charges for dishesGot.
                bAnimBeforeLeavePlayed = true;
                Pay();

                if (IsTakeOutOrder)
                {
                    CloseTakeOutBox();
                }
            }
            else if (newState == Status.leaving)
            {
                // Frees the queue slot for dine-in diners only. Takeout orders never reach
                // leaving, because UpdatePrepareToLeave sends them straight to deactive.
                if (!IsTakeOutOrder)
                {
                    battleMgr.ClearCustomerInQueueForModeDaily(queueId);
                }
            }
            else if (newState == Status.deactive)
            {
                // Clears the shared chat flag so another pair of customers can start a chat.
                bInteractiveStarted = false;
                BattleMgr.Instance.RemoveCustomer(this);

                if (IsTakeOutOrder)
                {
                    Logger.Log("=========外卖订单关闭，摧毁customer");
                    battleMgr.ClearCustomerInTakeOutQueueForModeDaily();
                }
                else
                {
                    GameObject.Destroy(comp.gameObject);
                    comp = null;
                }
            }
        }else
        {
            if (newState == Status.prepareToLeave)
			{
                bAnimBeforeLeavePlayed = true;
                Pay();
			}
			else if (newState == Status.deactive)
			{
				BattleMgr.Instance.RemoveCustomer(this);

				if (this.comp != null)
				{
					GameObject.Destroy(comp.gameObject);
					comp = null;
				}
			}
        }
	}

	/// <summary>
	/// Returns early on the same mood, so SetMoodTex is called only on a real change.
	/// </summary>
	public void SetExpression(ExpressionType exp)
	{
        if (expression == exp)
        {
            return;
        }

		last_expression = expression;
		expression = exp;
		if (comp != null) {
			comp.SetMoodTex ((int)expression);
		}
	}

	/// <summary>
	/// Unlike SetExpression, this plays the animation even when the same feedback repeats.
	/// </summary>
	public void StartFeedback(Feedback fb)
	{
		if (comp != null) {
			comp.PlayFeedbackAnim ((int)fb);
		}
		last_feedBack = feedBack;
		feedBack = fb;
	}

    /// <summary>
    /// At 0.034 per call, prepare first tries for a slot on the 30th call (30*0.034=1.02). The
    /// timer is not reset while no slot is free, so it then retries on every call.
    /// </summary>
    public void Update()
    {
        switch (CurState) {
            case Status.prepare:
                timeInCurrentStatus += 0.034f;
                if (timeInCurrentStatus > 1f)
                {
                    TryGotoWaitPos();
                }
                break;
            case Status.waiting:
                UpdateWaiting();
                break;
            case Status.prepareToLeave:
                UpdatePrepareToLeave();
                break;
        }
        
    }

    /// <summary>
    /// Moods advance at most one step per tick. Serving raises the mood without touching the timer,
    /// so a served diner can step down again on the next tick.
    /// </summary>
    void UpdateWaiting()
	{
		timeInCurrentStatus += 0.034f;
        // Despite its name, this is the remaining wait time, which the thresholds are measured
        // against.
        float timeElapse = totalWaitTime - timeInCurrentStatus;

        if (App.Game.NewbieGuideMgr.CurrentNewbieGuideGid == 52006)
        {
            if (timeInCurrentStatus > 1f && App.Game.NewbieGuideMgr.ActiveIndex == 8) {
                App.Game.NewbieGuideMgr.NextStep();
            }
        }

        if (IsTakeOutOrder && !App.Game.NewbieGuideMgr.bTakeOutNBPlayed && timeInCurrentStatus > 0.5f)
        {
            App.Game.NewbieGuideMgr.ActiveGuides(52011);
        }

        // 等待心情计算
		if (expression == ExpressionType.Exp_Satisfied)
		{
			if (timeElapse <= waitTimeSatisfied)
			{
				SetExpression(ExpressionType.Exp_Normal);
			}
		}
		else if (expression == ExpressionType.Exp_Normal)
		{
			if (timeElapse <= waitTimeNormalMood)
			{
				SetExpression(ExpressionType.Exp_Bored);
			}
		}
		else if (expression == ExpressionType.Exp_Bored)
		{
			if (timeElapse <= waitTimeBored)
			{
				SetExpression(ExpressionType.Exp_Angry);
			}
		}

        // 等不下去了
		if (timeInCurrentStatus > totalWaitTime)
		{
			bWaiting = false;
            if (!IsTakeOutOrder)
            {
                StartFeedback(Feedback.FAnim_Sayno);
                SetState(Status.prepareToLeave);

                if (dishesGot.Count == 0 && BattleState.currentBattleType == BattleState.BattleType.BattleType_Daily)
                {
                    DataSysUser dataSysUser = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;

                    Sandbox.World.instance.ChangeRelationValueOf2Char(character, dataSysUser.viewUser.myCharacter, -10);
                    // 区分原营模式与日常模式

                    if (BattleState.currentBattleType == BattleState.BattleType.BattleType_Daily)
                    {
                        ChangeReputation(-1);
                    }
                }
            }
            else {
                SetState(Status.prepareToLeave);
                if (dishesGot.Count == 0 && BattleState.currentBattleType == BattleState.BattleType.BattleType_Daily)
                {
                    // 区分原营模式与日常模式
                    if (BattleState.currentBattleType == BattleState.BattleType.BattleType_Daily)
                    {
                        ChangeReputation(-1);
                    }
                }
            }

            OnGetAngry();
		}
        else if (BattleState.currentBattleType == BattleState.BattleType.BattleType_Daily || BattleState.currentBattleType == BattleState.BattleType.BattleType_Daily_ReEnter)
        {
            // Off-menu diners leave after 1.5, which gives the greeting bubble time to show first.
            if (timeInCurrentStatus > 1.5f && bShouldLeaveSinceDishNotOnMenu)
            {
                SetState(Status.prepareToLeave);
            }

            // A new chat starts only for a dine-in diner with no visible bubble, when no other
            // chat is running and Sandbox.World.Dice(10) passes.
            if (!IsTakeOutOrder && !comp.IsAnyTalkVisible() && !bInteractiveStarted && Sandbox.World.Dice(10))
            {
                StartChatWhileWaiting();
            }
        }
	}

    /// <summary>
    /// Index 10 selects the stranger dialog; otherwise the index is 3 plus relationType, so
    /// relationType 1 gives 4. The shared flag is set only if a dialog was found.
    /// </summary>
    void StartChatWhileWaiting()
    {
        if (comp == null)
        {
            return;
        }

        Customer co = BattleMgr.Instance.GetOtherCustomer(this);
        if (co == null)
        {
            return;
        }

        currentChat.c1 = this;
        currentChat.c2 = co;
        currentChat.stepIndex = 1;

        Sandbox.Relation rela = Sandbox.World.instance.GetRelationOf2Char(this.character, co.character);
        int index = 10; //陌生人间的
        if (rela != null)
        {
            index = 3 + rela.relationType;
        }

        currentChat.dialogText = App.Game.GDHolder.ScenarioConfMgr.QueryDialog(index);

        if (currentChat.dialogText != null)
        {

            comp.ShowTalk(UIUtil.GetFullDialogText(currentChat.dialogText.ScenarioLines[currentChat.stepIndex], this.MyCharacter, co.MyCharacter));
            bInteractiveStarted = true;
        }
    }

    //刷新
    public void RefreshChatWhileWaiting()
	{
        if (IsTakeOutOrder)
        {
            return;
        }

        if (!bInteractiveStarted)
        {
            return;
        }

        currentChat.stepIndex++;

        if (currentChat.dialogText == null || currentChat.dialogText.ScenarioLines == null) {
            Logger.LogError("");
        }

        // Ends the chat by clearing both participants. bInteractiveStarted stays set until a
        // customer is deactivated.
        if (currentChat.stepIndex > currentChat.dialogText.ScenarioLines.Count)
        {
            currentChat.c1 = null;
            currentChat.c2 = null;
            return;
        }

        Customer talker1,talker2;

        if (this == currentChat.c1)
        {
            talker1 = currentChat.c1;
            talker2 = currentChat.c2;
        }
        else
        {
            talker1 = currentChat.c2;
            talker2 = currentChat.c1;
        }

        if (currentChat.dialogText.ScenarioLines[currentChat.stepIndex].RoleID == 1)
        {
            currentChat.c1.comp.ShowTalk(UIUtil.GetFullDialogText(currentChat.dialogText.ScenarioLines[currentChat.stepIndex], talker1.MyCharacter, talker2.MyCharacter));
        }
        else
        {
            currentChat.c2.comp.ShowTalk(UIUtil.GetFullDialogText(currentChat.dialogText.ScenarioLines[currentChat.stepIndex], talker1.MyCharacter, talker2.MyCharacter));
        }
	}

    /// <summary>
    /// Holds the diner for more than 2 units and waits while a newbie guide runs. Takeout orders
    /// then deactivate directly, and dine-in diners start leaving.
    /// </summary>
    void UpdatePrepareToLeave()
	{
		timeInCurrentStatus += 0.034f;
		if (timeInCurrentStatus > 2f && !App.Game.NewbieGuideMgr.IsDoingGuide )
		{
            if (IsTakeOutOrder)
            {
                SetState(Status.deactive);
            }
            else
            {
                SetState(Status.leaving);
            }
		}
	}

    public int Personality
    {
        get
        {
            return config.personality;
        }
    }

    public string Name
    {
        get{
            if (IsTakeOutOrder)
            {
                return "外卖";
            }

            return config.name;
        }
    }

    public PeopleConfig Config
    {
        get {
            return config;
        }
    }

    public bool IsWaiting
    {
        get {
            return bWaiting;
        }
    }

    public Status CurState
    {
        get {
            return status;
        }
    }

    public ExpressionType CurExpression
    {
        get {
            return expression;
        }
    }

    public Feedback CurFeedBack
    {
        get {
            return feedBack;
        }
    }

    public Sandbox.Character MyCharacter
    {
        get {
            return character;
        }
    }

    /// <summary>
    /// Example: totalWaitTime 30 and elapsed 15 give 0.5. The value can go negative after timeout,
    /// and since the timer resets on each status change, it only tracks patience while waiting.
    /// </summary>
    public float WaitTimeLeftRatio {
        get {
            return (totalWaitTime - timeInCurrentStatus) / totalWaitTime;
        }
    }

    public bool IsTakeOutOrder {
        get {
            return this.specialBehavior == 99;
        }
    }

	/// <summary>
	/// Returns false and changes nothing when the diner is not waiting. A null dish is built from
	/// the dish config, and a dish whose TryServe fails is refused with the surprise animation
	/// before the order is touched.
	/// </summary>
	public bool FeedWithDishDirectly(int dishType, Dish dish = null)
	{
        var dataSysUser = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
        if (!bWaiting)
		{
			return false;
		}

		int foundIndex = -1;
		for (int i = 0; i < dishesWanted.Count; ++i)
		{
			if (dishesWanted[i].id == dishType)
			{
				foundIndex = i;
				break;
			}
		}

        // Behavior 5 example: with order [A, B], serving B finds index 1 and is refused with a
        // reminder, while A at index 0 is accepted.
        if (specialBehavior == 5)
        {
            if (foundIndex > 0)
            {
                comp.ShowTalk("请按我点的顺序做");
                return false;
            }
        }
        else if (specialBehavior == 6 && dishesWanted.Count > 0) {
            foundIndex = 0;
        }

        DishConfig conf = App.Game.GDHolder.GetDishConfig(dishType);
        if (foundIndex >= 0)
		{
            if (dish == null)
            {
                dish = new Dish();
                dish.CompleteWithoutComp(conf);
            }

            if (!dish.TryServe()) {
                StartFeedback(Customer.Feedback.FAnim_Surprise);
                return false;
            }

            dishesWanted.RemoveAt(foundIndex);
            dishesGot.Add(dish);
            if (comp != null)
            {
                comp.RefreshDishesWanted();
            }

			if (dishesWanted.Count == 0)
			{
                // The order counts as complete only when the extra wanted dishes are also empty.
                // Otherwise the extras list is shown instead.
                if (this.additionalDishesWanted.Count == 0)
                {
                    OnGotAllDishes();
                }else
                {
                    this.comp.RefreshAdditionalDishes();
                }
			} else {
				OnGotOneDish();
			}

            // In Daily modes with combo enabled, every accepted serve increments ComboCount and
            // resets timeLastAssignFood. The first serve also sets bWaitingNextCombo.
            if (BattleState.currentBattleType == BattleState.BattleType.BattleType_Daily || BattleState.currentBattleType == BattleState.BattleType.BattleType_Daily_ReEnter)
            {
                if (dataSysUser.viewUser.bCombo)
                {
                    if (BattleMgr.Instance.bWaitingNextCombo == false)
                    {
                        BattleMgr.Instance.bWaitingNextCombo = true;
                        BattleMgr.Instance.timeLastAssignFood = 0;
                        BattleMgr.Instance.ComboCount++;
                    }
                    else
                    {
                        Logger.Log("检测到连击");
                        BattleMgr.Instance.ComboCount++;
                        BattleMgr.Instance.timeLastAssignFood = 0;
                    }
                }
            }

			return true;
		}
		else
		{
            if (additionalDishesWanted.Count > 0)
            {
                foundIndex = -1;
                for (int i = 0; i < additionalDishesWanted.Count; ++i)
                {
                    if (additionalDishesWanted[i].id == dishType)
                    {
                        foundIndex = i;
                        break;
                    }
                }

                // Extras are removed without entering dishesGot or extending the wait. Emptying
                // them calls OnGotAllDishes.
                if (foundIndex >= 0)
                {
                    additionalDishesWanted.RemoveAt(foundIndex);
                    if (additionalDishesWanted.Count == 0)
                    {
                        OnGotAllDishes();
                    }
                    else {
                        this.comp.RefreshAdditionalDishes();
                    }
                    return true;
                }
            }

			// No match in either list: a toast names the dish, the refuse animation plays and
			// false is returned.
			UIUtil.ShowToast (App.StringResCtrl.GetMutiText("battle_text_7") + conf.name);
			StartFeedback (Feedback.FAnim_Refuse);
			return false;
		}
	}

	public bool FeedWithDish(Dish dish)
	{
        return FeedWithDishDirectly(dish.Type, dish);
	}

    /// <summary>
    /// Side-effect free counterpart of the matching above. It does not apply behavior 5's order
    /// rule, so it reports any dish on the order as wanted.
    /// </summary>
    public bool IsDishWanted(int dishType) {
        if (specialBehavior == 6 && dishesWanted.Count > 0)
        {
            return true;
        }

        bool bRes = false;
        int foundIndex = -1;

        for (int i = 0; i < dishesWanted.Count; i++)
        {
            if (dishesWanted[i].id == dishType)
            {
                bRes = true;
                foundIndex = i;
                break;
            }
        }

        if (bRes == false && additionalDishesWanted.Count > 0)
        {
            foundIndex = -1;
            for (int i = 0; i < additionalDishesWanted.Count; ++i)
            {
                if (additionalDishesWanted[i].id == dishType)
                {
                    bRes = true;
                    break;
                }
            }
        }

        return bRes;
    }

	/// <summary>
	/// Example: dishes priced 12 and 15 give 27. A behavior with payModifier 1.5 makes
	/// floor(40.5)=40, and a discount day then gives floor(32)=32. The promotions are exclusive,
	/// with all-free checked first.
	/// </summary>
	private void Pay()
	{
		InstanceConfig config = BattleMgr.Instance.CurInstance;
		int totalPrice = 0;
		foreach (Dish d in dishesGot)
		{
			int p = config.GetDishPrice(d.Config.id);
			totalPrice += p;
		}


        // 顾客特殊性格，付款乘算
        if (specialBehavior > 0 && !IsTakeOutOrder)
        {
            var cfg = App.Game.GDHolder.GetCustomerSpecialBehavior(specialBehavior);
            totalPrice =  Mathf.FloorToInt( totalPrice * cfg.payModifier);
        }
        else if (IsTakeOutOrder) {
            totalPrice += 2;
        }

        if (BattleMgr.Instance.IsDoingAllFree)
        {
            totalPrice = 0;
        }
        else if (BattleMgr.Instance.IsDoingDiscount)
        {
            totalPrice = Mathf.FloorToInt( totalPrice * 0.8f);
        }
        else if (BattleMgr.Instance.IsDoingBuyAndGive)
        {
            totalPrice = Mathf.FloorToInt(totalPrice* 0.8f);
        }
			
		DataSysUser userDataSystem = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
		userDataSystem.MakeMoney(totalPrice);
		Logger.LogBattle(Name + " pay " + totalPrice);

        // Shop income totals are updated only in plain Daily mode, not in Daily_ReEnter.
        if (BattleState.currentBattleType == BattleState.BattleType.BattleType_Daily)
        {
            BattleMgr.Instance.CurrentShop.lastDayIncome += totalPrice;
            BattleMgr.Instance.CurrentShop.thisMonthIncome += totalPrice;
            BattleMgr.Instance.CurrentShop.totalIncome += totalPrice;
        }

        OnPay(totalPrice);
        payPrice = totalPrice;

        if (totalPrice > 0 && comp != null)
		{
			comp.ShowPayVfx (totalPrice);
		}

        if (comp != null)
        {
            comp.ShowLeaveEffect(reputationDelta, payPrice);
        }
    }

    /// <summary>
    /// Reached with the status change first, so Pay runs before the mood step and before the
    /// reputation change below. ShowLeaveEffect therefore sees the reputationDelta set before this
    /// call.
    /// </summary>
    void OnGotAllDishes()
	{
        Logger.LogBattle(Name + " get ALL dishes");
        App.SndMgr.Play("snd_got_all_dish");
        bWaiting = false;
        StartFeedback(Feedback.FAnim_Great);
        SetState(Status.prepareToLeave);
		// Raises the mood one step. A Satisfied diner stays Satisfied.
		if (expression == ExpressionType.Exp_Normal) 
		{
			SetExpression (ExpressionType.Exp_Satisfied);
		} 
		else if (expression == ExpressionType.Exp_Bored) 
		{
			SetExpression (ExpressionType.Exp_Normal);
		} 
		else if(expression == ExpressionType.Exp_Angry)
		{
			SetExpression (ExpressionType.Exp_Bored);
		}

        OnGetServed();

        //原营模式下才增加或减少聲望。
        if (BattleState.currentBattleType == BattleState.BattleType.BattleType_Daily && !IsTakeOutOrder)
        {
            DataSysUser dataSysUser = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;

            // The friend or acquaintance line is shown only when ChangeRelationValueOf2Char
            // returns true. The +1 reputation is applied either way.
            if (Sandbox.World.instance.ChangeRelationValueOf2Char(character, dataSysUser.viewUser.myCharacter, 100))
            {
                Sandbox.Relation rela = Sandbox.World.instance.GetRelationOf2Char(character, dataSysUser.viewUser.myCharacter);

                if (rela.relationType == Sandbox.RelationType.friend)
                {
                    if (comp != null)
                    {
                        comp.ShowTalk("加个微信吧");
                    }
                }
                else if (rela.relationType == Sandbox.RelationType.acquaintance)
                {
                    if (comp != null)
                    {
                        comp.ShowTalk("谢谢老板");
                    }
                }
            }

            ChangeReputation(1);
        }

        if (App.Game.NewbieGuideMgr.CurrentNewbieGuideGid == 52006 || App.Game.NewbieGuideMgr.CurrentNewbieGuideGid == 52011)
        {
            App.Game.NewbieGuideMgr.NextStep();
        }
    }

    /// <summary>
    /// Applies the delta to the current shop, adds it to the running total that is broadcast, and
    /// records it as the latest delta for the leave effect.
    /// </summary>
    void ChangeReputation(int delta)
    {
        DataSysUser dataSysUser = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
        dataSysUser.ChangeReputation(BattleMgr.Instance.CurrentShop, delta);
        totalReputationGot += delta;

        QuickParamMsg msg = new QuickParamMsg("BattleEarnReputationMsg");
        msg._int = totalReputationGot;
        App.Game.GUIFrameMgr.GUIMsgMgr.SendMsg(msg);

        reputationDelta = delta;
    }

    /// <summary>
    /// Each partial serve adds 5 to the patience. Example: at 25 elapsed of 30, 5 remain; after the
    /// serve, 10 remain, with the mood thresholds unchanged.
    /// </summary>
    void OnGotOneDish()
	{
		StartFeedback (Feedback.FAnim_Nod);

        if (expression == ExpressionType.Exp_Normal)
        {
            SetExpression(ExpressionType.Exp_Satisfied);
        }
        else if (expression == ExpressionType.Exp_Bored)
        {
            SetExpression(ExpressionType.Exp_Normal);
        }
        else if (expression == ExpressionType.Exp_Angry)
        {
            SetExpression(ExpressionType.Exp_Bored);
        }

		totalWaitTime += 5f;	// 还有菜就延长等待时间
	}

    /// <summary>
    /// Reads the last served dish, so at least one dish must already be in dishesGot.
    /// </summary>
    void HandleSpicyTalk() {
        var dish = dishesGot[dishesGot.Count - 1];
        if (comp != null)
        {
            comp.ShowDishSpicyTalk(dish);
        }

        Logger.LogBattle(Name + " want spicy " + config.spicy + " and dish got is " + dish.Spicy);
    }

	/// <summary>
	/// Turns off beat mode in the manager, tells the UI through ClickOnBeatBtnMsg, and sends the
	/// diner to prepareToLeave, which still charges for dishes already served.
	/// </summary>
	public void GotBeaten()
	{
        bBeaten = true;
        BattleMgr.Instance.bBeatCustomerMode = false;
        GUIMsg msg = new GUIMsg("ClickOnBeatBtnMsg");
        App.Game.GUIFrameMgr.GUIMsgMgr.SendMsg(msg);

        SetState(Status.prepareToLeave);
    }

    public void Pause(bool bPause)
    {
        if (comp != null)
        {
            comp.Pause(bPause);
        }
    }

    /// <summary>
    /// Hides only the bubble and leaves the status and the component as they are.
    /// </summary>
    public void OnBattleQuit()
    {
        if (comp != null)
        {
            comp.HideBubble();
        }
    }
}
