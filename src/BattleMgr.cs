/*
 * Runs one shop session. Update(elapsedTime) steps a status machine: Prepare builds the battle
 * field, the player, the shop effects, the instance and the level info, then moves to Embattle.
 * Fight runs whole fixed steps of frameInterval, each calling UpdateBattle, feeding any replay
 * player and executing queued manipulations. Challenge mode spawns customers straight from
 * potentialCustomers by show-up time; daily mode sends them through numbered waiting queues and a
 * take-out queue before seating them. Timeout, failed or met goals, giving up and closing early
 * all end in Finish. ExecuteManipulations records into the recorder that Fight() creates.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Sandbox;

public class BattleMgr
{
 	/// <summary>
 	/// Update acts only on Prepare, Embattle and Fight; JustIn, Finish and Exit are stored by
 	/// SetStatus but get no per-tick work.
 	/// </summary>
 	public enum BattleStatus
	{
		// 刚进入关卡
		BattleStatus_JustIn,

		// 准备阶段
		BattleStatus_Prepare,

		// 布置阶段
		BattleStatus_Embattle,
		
		// 游戏阶段
		BattleStatus_Fight,

		// 结束
		BattleStatus_Finish,

		// 退出
		BattleStatus_Exit,
	}
	
	// 失败条件
	public enum LoseCause
	{
		/// <summary>
		/// Only TimeOut, NotEnoughCustomer and CustomerAngery are assigned to loseCause in this
		/// class, and OnTimeout acts only on the first two.
		/// </summary>
		LoseCause_TimeOut,		// 超时
		/// <summary>
		/// Set in challenge mode when every scheduled customer has spawned and none is still
		/// active.
		/// </summary>
		LoseCause_NotEnoughCustomer,
		LoseCause_NotEnoughIncome,		// 收益太低
		LoseCause_NotEnoughDishes,		// 菜不够
		LoseCause_CustomerAngery,		// 顾客生气
		LoseCause_BurnDish,			// 烧糊了
	}

	/// <summary>
	/// RunHandler backs OnStart and OnFinish; AddCustomerHandler is raised once for each Customer
	/// either AddCustomer overload creates.
	/// </summary>
	public delegate void RunHandler();
	public delegate void AddCustomerHandler(Customer c);
	
	/// <summary>
	/// One entry per success checker, with index matching its position in SuccessCheckers;
	/// RefreshCheckerSucess sets bPass and skips that checker from then on.
	/// </summary>
	public class checkerStatus
	{
		public int index;
		public bool bPass;
	}

	public class customerInqueue
	{
		public PeopleConfig role;
		public Sandbox.Character character;
		public float timeInQueue;
	}

	public class DishWish
	{
		public int dishID;
		public int wish;
		public int wishDesc;
	
		// 从大到小
		public static int CompareWish(DishWish a, DishWish b)
		{
			// Returns a positive value when a wishes less than b, so List.Sort puts larger wishes
			// first: for wishes 3 and 5, CompareWish(3, 5) is 1 and the 5 sorts ahead.
			if (a.wish < b.wish)
			{
				return 1;
			}
			
			if (a.wish > b.wish)
			{
				return -1;
			}
			
			return 0;
		}
	}
	
	/// <summary>
	/// customers holds the waiting line with its head at index 0; curCustomer is the seated
	/// Customer made from a popped head and stays set until a Clear...ForModeDaily call nulls it.
	/// </summary>
	public class customerQueue
	{
		public int queueId;
		public List<InstanceConfig.CustomerOccurance> customers = new List<InstanceConfig.CustomerOccurance>();
		public Customer curCustomer;

	}
	
    /// <summary>
    /// Set by the constructor, so it points at the most recently built BattleMgr; InitInstance and
    /// ChangeReputationByComboReward read through it rather than through this.
    /// </summary>
    public static BattleMgr Instance;
    
	private BattleState battleState = null;
	/// <summary>
	/// Update does nothing until something sets Prepare through SetStatus.
	/// </summary>
	private BattleStatus curBattleStatus = BattleStatus.BattleStatus_JustIn;
	
	// 战场
	//=====
	private BattleField curBattleField = null;
	
	// 玩家
	//=====
	private List<PlayerInBattle> players = new List<PlayerInBattle>();
	
	// 随机数种子
	private BattleRandom curRandom = null;
			
	// 关卡数据
	//=====
	private InstanceConfig curInstanceConfig = null;
	private LoseCause loseCause = LoseCause.LoseCause_TimeOut;
	private bool bJustBecomeEmabattle = false;
	private LevelInfo currentLevelInfo = null;

    //null显示战斗剩余时间，-1 为无限，其它代表结束时间倒计时
    //===
    private float customerBasicWaitDuation = 30;
	/// <summary>
	/// Below zero means no countdown runs; InitInstance sets it to the instance's totalTime, and
	/// elapsed battle time is read as totalTime minus this value.
	/// </summary>
	private float timeLeftForBattle = -1;
    /// <summary>
    /// UpdateBattle adds frameInterval to it each frame while bWaitingNextCombo is set; once it
    /// passes 2 seconds the combo ends.
    /// </summary>
    public float timeLastAssignFood = -1;

	private int lastSecondAfterFight = 0;		// 上一次发放奖励的时间

	private int basicCustomerFlow = 1; // 进入游戏的初始客流量

	/// <summary>
	/// Counts down from embattleDuration with Time.deltaTime; the tick that carries it from above
	/// 3.0 to 3.0 or below activates the battle HUD, about one second into the 4-second show.
	/// </summary>
	private float embattleTime = 0;			// 开战前展示的时间
	private const float embattleDuration = 4.0f;	// 展示总时间
	private const float embattleTimeShowInfoThreshold = 3.0f;	// 展示成功条件的时间
	
	private float timeStartFight = 0;
	/// <summary>
	/// Daily mode only; a queue's index equals its queueId, and the count is kept at
	/// customerQueueCount by InitInstance and the CustomerQueueCount setter.
	/// </summary>
	private List<customerQueue> queues = new List<customerQueue>();		// 队列，排队中和已经就坐的客人列表
	/// <summary>
	/// Daily mode replaces this with the shop's own customerQueueCount in InitInstance.
	/// </summary>
	private int customerQueueCount = 3;

	//等待
	private int basicWaitTimeInQueue = 15;
	private float timeIntervalAddCustomer2Queue = 2; // 队列中添加一个客人的时间间隔

	// 摄像机
	//========
	private TweenableCamera mainCam = null;
	
	// 结果
	//=======
	private BattleResult result = new BattleResult();
	
	public event RunHandler OnStart;
	public event RunHandler OnFinish;
	
	// 顾客
	//======
	private List<Customer> customers = new List<Customer>();
	/// <summary>
	/// Scheduled occurrences not yet released; a check moves each one out once its timeShowup is at
	/// or below the elapsed battle time.
	/// </summary>
	private List<InstanceConfig.CustomerOccurance> potentialCustomers = new List<InstanceConfig.CustomerOccurance>();		// 尚未到队列中的顾客
	private List<InstanceConfig.CustomerOccurance> customersToRemoveFromPotentialList = new List<InstanceConfig.CustomerOccurance>();		// 从列表中移出的顾客(从可能列表中删除)，避免遍历时修改list的情况出现
	/// <summary>
	/// Parallel to curInstanceConfig.SuccessCheckers and rebuilt with all false in InitInstance.
	/// </summary>
	private List<checkerStatus> successCheckerStatus = new List<checkerStatus>();		//获取每条完成指标状态
	
	public event AddCustomerHandler OnAddCustomer;
	
	// 外卖
	// 由于外卖成单间隔与临时客人和排队客人的生成不同，不能从队列开头提取，故特此修改
	private customerQueue takeOutQueue = new customerQueue();
	
	// 开始
	//======
	private PBViewShop currentShop = null;
    public bool bWaitingNextCombo = false;
    private int comboCount = 0;

    // 问题处理机制
    public int reputationBeforeBattle = 0;			// 开始战斗时的店铺声望

	// 结算时使用
	private bool bCustomersLeftInQueueWhenTimeOut = false;
	/// <summary>
	/// Set once by PopCustomerInQueue and only read through ShouldShowAddQueueHint.
	/// </summary>
	private bool bShouldShowAddQueueHint = false;

	// 特殊炒作效果
	private bool bDiscount = false;				// 打折大甩卖
	private bool bBuyAndGive = false;				// 满一赠一
	private bool bAllFree = false;				// 所有食物免费
	/// <summary>
	/// Round-robin cursor over queues; it wraps to 0 before use, so a shrunken queue count cannot
	/// push it out of range, and take-out orders do not advance it.
	/// </summary>
	private int lastQueueIdOfNewCustomer = 0;		// 上一次加入客人的位置
	
	// 回放系统
	//==========
	private ReplayPlayer replayPlayer = null;
	private ReplayRecorder replayRecorder = null;
	
	// 帧率控制
	public const float frameInterval = 0.034f;
	/// <summary>
	/// Time consumed by the whole frames run in the last Fight tick.
	/// </summary>
	private float previousUpdatedTime = 0;
	/// <summary>
	/// Remainder carried to the next tick: a 0.05 s tick with nothing carried runs 1 frame (0.034)
	/// and keeps 0.016; the next 0.05 s makes 0.066, runs 1 frame and keeps 0.032.
	/// </summary>
	private float timeNotCounted = 0;
	/// <summary>
	/// Stamped onto each executed manipulation and passed to the replay player; SetStatus resets it
	/// to 0 on entering Fight.
	/// </summary>
	private int frames = 0;			// 反正有就行

	public BattleMgr()
	{
		curRandom = new BattleRandom();
		Instance = this;
	}

	/// <summary>
	/// One fixed frame in this order: timer, failure check, success check, customers, combo
	/// timeout, battle field, players. Every path that ends the battle returns at once, so the
	/// later steps skip that frame.
	/// </summary>
	private void UpdateBattle()
	{
		// 计时/是否失败（超时)
		//======================
		if (timeLeftForBattle >= 0)
		{
			timeLeftForBattle -= frameInterval;
			// The timer clamps to 0. Challenge ends here at once, but daily ends only when no
			// customer is active; otherwise the next frame takes it below zero again, so daily
			// finishes on the first frame after the last active customer is removed.
			if (timeLeftForBattle < 0)
			{
				timeLeftForBattle = 0;
				if (BattleState.currentBattleType == BattleState.BattleType.BattleType_Challenge)
				{
					loseCause = LoseCause.LoseCause_TimeOut;
					Logger.LogBattle("---end of level---");

					OnTimeout();
					return;
				}
				else
				{
					if (customers.Count == 0)
					{
						loseCause = LoseCause.LoseCause_TimeOut;
						Logger.LogBattle("---end of level---");
						OnTimeout();
						return;
					}
				}
			}
		}
		
		// Always false in both daily modes, so only challenges can fail here.
		if (CheckInstanceFailure())
		{
			Logger.LogBattle("关卡失败");

			Finish(false, false, 0, false);
			
			PostManipulation(new BattleFinishManipulation(0));

			return;
		}
		
		if (RefreshCheckerSucess())
		{
			// All goals met finishes with 3 stars only in a challenge or when no countdown runs; a
			// daily battle with time left keeps going.
			if (timeLeftForBattle < 0 || BattleState.currentBattleType == BattleState.BattleType.BattleType_Challenge)
			{
				// 结算界面
				Finish(true, false, 3);

				PostManipulation(new BattleFinishManipulation(0));
				return;
			}
		}
		
		
		if (BattleState.currentBattleType == BattleState.BattleType.BattleType_Challenge) 
		{
			UpdateCustomerForModeChallenge ();
		} 
		else 
		{
			UpdateCustomerForModeDaily ();
		}

		

        // 更新顾客状态
        //=====
        if (bWaitingNextCombo)
        {
            // The 2-second window is measured in fixed frames, so pauses in ticking do not advance
            // it.
            timeLastAssignFood += frameInterval;
            if (timeLastAssignFood > 2)
            {
                bWaitingNextCombo = false;
                if (comboCount > 1)
                {
                    BattleState.Instance.MyStatics.AddCombo(comboCount);
                }
                // Going through the property with 0 also hides the combo display.
                ComboCount = 0;
                Logger.Log("重置连击");
            }
        }

        // 更新战场状态
        //=====
        curBattleField.Update();
		
		foreach(PlayerInBattle p in players) 
		{
				p.Update();
		}
	}
	
	/// <summary>
	/// Challenge spawning has no queues: due customers appear directly, and when none remain
	/// scheduled or active the battle is settled as NotEnoughCustomer by star count.
	/// </summary>
	private void UpdateCustomerForModeChallenge()
	{
		
		CheckIfAddNewCustomer();
		if(AllCustomerAddedAndDeactivated())
		{
			loseCause = LoseCause.LoseCause_NotEnoughCustomer;
			OnTimeout();
			return;
		}

		for (int i = 0; i < customers.Count; ++i)
		{
			customers[i].Update();
		}
	}
	
	/// <summary>
	/// Queue work runs only while time remains. After the timer reaches 0, only customers already
	/// active are updated, so nobody new is seated.
	/// </summary>
	private void UpdateCustomerForModeDaily()
	{
		// 更新顾客队列
		if(timeLeftForBattle > 0)
		{
			CheckIfAddNewCustomerForDailyInstance();

			for(int j = 0; j < customerQueueCount; ++j)
			{
				// Expired occurrences are collected first and removed after the loop, because
				// removing from the list inside its own foreach would throw; any exception for a
				// queue is logged and that queue is skipped for the frame.
				List<InstanceConfig.CustomerOccurance> removeCustomers = new List<InstanceConfig.CustomerOccurance>();
				try
				{
					foreach(InstanceConfig.CustomerOccurance occur in queues[j].customers)
					{
						occur.timeWaited += frameInterval;
				
						if(occur.timeWaited > GameConfig.customerBasicWaitDurationInQueue)
						{
							removeCustomers.Add(occur);
						}
					}
					
					foreach(InstanceConfig.CustomerOccurance rCustomer in removeCustomers)
					{
						UIUtil.ShowToast("有人排队时间太久,不耐烦离开了");
						queues[j].customers.Remove(rCustomer);
					}
				}
				catch
				{
					UnityEngine.Debug.Log("error!");
				}
			}

			// 更新座位上的顾客
			for(int queueIndex = 0; queueIndex < customerQueueCount; ++queueIndex)
			{
				// An empty seat is refilled from its queue head in the same frame it was freed;
				// PopCustomerInQueue itself refuses outside Fight.
				if(queues[queueIndex].curCustomer == null)
				{
					PopCustomerInQueue(queueIndex);
				}
			}
			
			// 加入外卖订单
			if(takeOutQueue.curCustomer == null && curBattleStatus == BattleStatus.BattleStatus_Fight && takeOutQueue.customers.Count > 0)
			{
				// Only one take-out order is active at a time; the next one is taken from the head
				// once ClearCustomerInTakeOutQueueForModeDaily nulls curCustomer.
				InstanceConfig.CustomerOccurance occur = takeOutQueue.customers[0];
				takeOutQueue.customers.RemoveAt(0);
				BattleUIFrame.Instance.OnCustomersInTakeOutQueueChange(takeOutQueue.customers.Count);

				AddCustomer(occur, -1);
			}
		}
		
		// 更新所有顾客，其中包含外卖订单
		for(int k = 0; k < customers.Count; ++k)
		{
			customers[k].Update();
		}

		// Nothing scheduled, active or waiting: if at least 3 seconds remain the game pauses and
		// asks once whether to close early; the flag is reset on each entry into Fight.
		if (potentialCustomers.Count == 0 && customers.Count == 0)
		{
			bool noCustomerInQueue = true;
			for(int i = 0; i < customerQueueCount; ++i)
			{
				if (queues[i].customers.Count != 0)
				{
					noCustomerInQueue = false;
					break;
				}
			}

			if (noCustomerInQueue && !bNoMoreCustomersHinted)
			{
				if (TimeLeft >= 3)
				{
					battleState.PauseGame(true);
					bNoMoreCustomersHinted = true;
					UIUtil.ShowCommonDialog("看起来今天不会有顾客了，要提前打烊么？", OnConfirmEndBattle, OnCancelEndBattle);
				}
			}
		}
	}

	private void OnConfirmEndBattle()
	{
		EndBattleInAdvance();
	}
	
	private void OnCancelEndBattle()
	{
		battleState.PauseGame(false);
	}
	
	/// <summary>
	/// 消灭顾客排队队伍中的顾客
	/// </summary>
	public void ClearCustomerInQueueForModeDaily(int queueId)
	{
		// Frees the seat only; the Customer stays in customers until RemoveCustomer, and the next
		// daily frame pops a new head into the seat.
		queues[queueId].curCustomer = null;
	}
	
	/// <summary>
	/// 消灭外卖订单队伍中的顾客
	/// </summary>
	public void ClearCustomerInTakeOutQueueForModeDaily()
	{
		takeOutQueue.curCustomer = null;
	}
	
	private void CheckIfAddNewCustomerForDailyInstance()
	{
		int i = 0;
		// Example: with totalTime 120 and 90 seconds left, elapsed is 30, so every occurrence with
		// timeShowup at or below 30 is released this frame.
		float curInstanceTime = curInstanceConfig.totalTime - timeLeftForBattle;
		customersToRemoveFromPotentialList.Clear();
		
		for (i = 0; i < potentialCustomers.Count; ++i)
		{
			InstanceConfig.CustomerOccurance occur = potentialCustomers[i];
			if (occur.timeShowup <= curInstanceTime)
			{
				// With 3 queues, successive arrivals go to queues 0, 1, 2, 0 and so on.
				if(lastQueueIdOfNewCustomer >= customerQueueCount) //如果超出队列数目
				{
					lastQueueIdOfNewCustomer = 0; //则设为第一个队列的Id，即为0
				}

				customerQueue queue = queues[lastQueueIdOfNewCustomer];
				customersToRemoveFromPotentialList.Add(occur);
				occur.timeWaited = 0;
				
				// Occurrences with specialBehavior 99 are take-out orders and go to the take-out
				// queue instead of the selected seat queue.
				if(occur.specialBehavior == 99) //如果这个顾客是外卖订单，则单独处理
				{
					takeOutQueue.customers.Add(occur);
					Logger.Log("应该在外卖订单队列中加入新订单");
				}
				else
				{
					queue.customers.Add(occur);

					// The HUD gets the queue's new length and its head customer's ID, which
					// changes only when the queue was empty.
					int first = queue.customers[0].customerID;
					BattleUIFrame.Instance.OnCustomerInQueueChange(lastQueueIdOfNewCustomer, queue.customers.Count, first);
				
					++lastQueueIdOfNewCustomer;
				}
			}
		}
		
		for (i = 0; i < customersToRemoveFromPotentialList.Count; ++i)
		{
			InstanceConfig.CustomerOccurance occur = customersToRemoveFromPotentialList[i];
			potentialCustomers.Remove(occur);
		}
	}
	
	/// <summary>
	/// 将队列customerQueue指定的顾客加入
	/// </summary>
	/// <param name="queueId">队列的编号</param>
	public void PopCustomerInQueue(int queueId)
	{
		if(curBattleStatus != BattleStatus.BattleStatus_Fight)
		{
			return;
		}
		
		if(queueId >= queues.Count)
		{
			Logger.LogError("错误！ 无效的队列序号");
			return;
		}
		
		customerQueue queue = queues[queueId];
		
		if(queue.customers.Count == 0)
		{
			return;
		}
		
		// The head is removed first so the HUD sees the shortened queue and its new head, or -1
		// when empty, before the customer is seated.
		InstanceConfig.CustomerOccurance occur = queue.customers[0];
		queue.customers.RemoveAt(0);

        int first = -1;
        if(queue.customers.Count > 0)
        {
            first = queue.customers[0].customerID;

        }
        BattleUIFrame.Instance.OnCustomerInQueueChange(queueId, queue.customers.Count, first);


		

		AddCustomer(occur, queueId);
		
		// 策划需求
		if(queueId == 0 && customerQueueCount == 1 && !bShouldShowAddQueueHint && queues[0].customers.Count > 1)
		{
			// Raised only for a shop with a single queue that still has more than one customer
			// waiting after this pop.
			bShouldShowAddQueueHint = true;
		}
	}
	
	public int LoseCustomersInQueue(int queueId, int count = 5)
	{
		int result = 0;
		
		if(curBattleStatus != BattleStatus.BattleStatus_Fight)
		{
			return result;
		}
		
		if(queueId >= queues.Count)
		{
			Logger.LogError("错误！ 无效的队列序号");
			return result;
		}
		
		customerQueue queue = queues[queueId];
		
		if(queue.customers.Count == 0)
		{
			return result;
		}
		
		// Removes up to count from the head and returns how many went: 3 waiting with count 5
		// clears all and returns 3, while 7 waiting removes 5 and returns 5. It returns 0 outside
		// Fight, for a bad queue number or for an empty queue.
		if(queue.customers.Count < count)
		{
			result = queue.customers.Count;
			queue.customers.Clear();
		}
		else
		{
			for(int i = 0; i < count; ++i)
			{
				queue.customers.RemoveAt(0);
			}
			result = count;
		}
		
		int first = -1;
		if(queue.customers.Count > 0)
		{
			first = queue.customers[0].customerID;
			
		}
		
		BattleUIFrame.Instance.OnCustomerInQueueChange(queueId, queue.customers.Count, first);
		return result;
	}
			
	private bool RefreshCheckerSucess()
	{
        DataSysUser user = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
        // Without the user's goal-reward flag no goal is evaluated and the battle never ends
        // through this path.
        if(!user.viewUser.bGoalReward)
        {
            return false;
        }

		// Starts true, so an empty checker list counts as all goals met.
		bool result = true;
		
		for (int i = 0; i < successCheckerStatus.Count; ++i)
		{
			checkerStatus cs = successCheckerStatus[i];
			if (!cs.bPass)
			{
				// Only checkers not yet passed are evaluated, so each success toast and goal star
				// is shown once; a goal that later stops holding stays passed here.
				InstanceConfig.InstancePerformanceCheck it = curInstanceConfig.SuccessCheckers[i];
				
				if (CheckInstance(it))
				{
					cs.bPass = true;

					UIUtil.ShowCompeleteToast("达成！ " + UIUtil.ConvertLevelCondition(it));

                    BattleUIFrame.Instance.ShowGoalStar(i);
				}
				else
				{
					result = false;
				}
			}
		}
			
		return result;
	}

    /// <summary>
    /// Re-evaluates every checker now, ignoring the bPass flags. All passing gives 3 stars, and two
    /// checkers with one passing give 2; otherwise the pass count is used, so 3 checkers with 2
    /// passing give 2. An empty list gives 3.
    /// </summary>
    private int CheckInstanceSucess()
    {
        int result = 0;

        int checkStatus = 0;
        for (int i = 0; i < curInstanceConfig.SuccessCheckers.Count; ++i)
        {
            InstanceConfig.InstancePerformanceCheck it = curInstanceConfig.SuccessCheckers[i];

            if (CheckInstance(it))
            {
                checkStatus += 1;
            }
        }

        // With no checkers, 0 equals 0 and the result is 3.
        if (checkStatus == curInstanceConfig.SuccessCheckers.Count)
        {
            result = 3;
        }
        else
        {
            result = checkStatus;

            if (curInstanceConfig.SuccessCheckers.Count == 2 && result == 1)
            {
                result += 1;
            }
        }
        return result;
    }
	
	private bool CheckInstanceFailure()
	{
		// Both daily types skip failure checks entirely.
		if (BattleState.currentBattleType == BattleState.BattleType.BattleType_Daily || BattleState.currentBattleType == BattleState.BattleType.BattleType_Daily_ReEnter)
		{
			return false;
		}
		
		bool result = false;
			
		for (int i = 0; i < curInstanceConfig.FailureCheckers.Count; ++i)
		{
			InstanceConfig.InstancePerformanceCheck it = curInstanceConfig.FailureCheckers[i];
			
			if (!CheckInstance(it))
			{
				result = true;
				
				// Only an angry-customers checker changes the cause; any other failing checker
				// leaves loseCause at its earlier value.
				InstanceConfig.InstancePerformanceType type = (InstanceConfig.InstancePerformanceType)Enum.Parse(typeof(InstanceConfig.InstancePerformanceType), it.standard.ToString());
				if (type == InstanceConfig.InstancePerformanceType.IPT_AngryCustomers)
				{
					loseCause = LoseCause.LoseCause_CustomerAngery;
				}
				
				break;
			}
		}
		
		return result;
	}
	
	private bool CheckInstance(InstanceConfig.InstancePerformanceCheck c)
	{
		// The stored standard and comparator are turned into enum values by their names through
		// Enum.Parse, which throws if a name matches no member.
		Condition.Comparator comparator = (Condition.Comparator)Enum.Parse(typeof(Condition.Comparator), c.comparator.ToString());
		Condition condi = new Condition(Condition.LoadParamGetter((InstanceConfig.InstancePerformanceType)Enum.Parse(typeof(InstanceConfig.InstancePerformanceType), c.standard.ToString())), c.value1, c.value2, comparator);
		return condi.Pass();
	}
	
	private void CheckIfAddNewCustomer()
	{
		int i = 0;
		float curInstanceTime = curInstanceConfig.totalTime - timeLeftForBattle;
		customersToRemoveFromPotentialList.Clear();
		
		for (i = 0; i < potentialCustomers.Count; ++i)
		{
			InstanceConfig.CustomerOccurance occur = potentialCustomers[i];
			// Every occurrence due by now spawns in the same frame, in list order.
			if (occur.timeShowup <= curInstanceTime)
			{
				Logger.Log("---" + curInstanceTime + "---");
				
				AddCustomer(occur);
				customersToRemoveFromPotentialList.Add(occur);
			}
		}
		
		for (i = 0; i < customersToRemoveFromPotentialList.Count; ++i)
		{
			InstanceConfig.CustomerOccurance occur = customersToRemoveFromPotentialList[i];
			potentialCustomers.Remove(occur);
		}
	}
	
	private bool AllCustomerAddedAndDeactivated()
	{
		bool result = false;
	
		if (potentialCustomers.Count == 0 && customers.Count == 0)
		{
			result = true;
		}
		
		return result;
	}
	
	private void AddCustomer(InstanceConfig.CustomerOccurance co)
	{
		// The customer's appearance comes from the people config looked up by customerID.
		PeopleConfig customerConfig = App.Game.GDHolder.GetPeopleConfig(co.customerID);
		customerConfig.InitBodyParam();
			
		Logger.Log("add new customer " + customerConfig.name + " at frame " + frames + " time " + App.TimeClock.TimeSinceStart);
		
		Customer newCustomer = new Customer();

		newCustomer.Initialize(customerConfig, this, co);

		customers.Add(newCustomer);

        OnAddCustomer(newCustomer);
	}
	
	private void AddCustomer(InstanceConfig.CustomerOccurance co, int queueId)
	{
		Customer newCustomer;
		// Ordinary queue customers take name, body and gender from the world character with the
		// occurrence's customerID and are seated in queues[queueId].
		if(co.specialBehavior != 99)
		{
			newCustomer = new Customer();
			
			Sandbox.Character c = App.Game.World.GetCharacterByID(co.customerID);
	
			PeopleConfig customerConfig = new PeopleConfig();
	
			customerConfig.name = c.GetFullName();
			customerConfig.bodyParam = c.bodyParam;
			customerConfig.gender = c.gender;
			
			newCustomer.Initialize(customerConfig, this, co);
			
			newCustomer.queueId = queueId;
			queues[queueId].curCustomer = newCustomer;
			
			customers.Add(newCustomer);
			
			OnAddCustomer(newCustomer);
		}
		else
		{
			//如果是外卖订单，则创建外卖订单的顾客
			Logger.Log("-----------------------生成新的外卖订单");

			newCustomer = new Customer();
			
			// Take-out orders use the other Initialize overload and take the take-out slot; the
			// queueId passed in (-1 from the take-out path) is not used.
			newCustomer.Initialize(this, co);
			
			takeOutQueue.curCustomer = newCustomer;
			
			customers.Add(newCustomer);
			
			OnAddCustomer(newCustomer);
		}
	}

	public void RemoveCustomer(Customer c)
	{
		// Leaving this list is what lets AllCustomerAddedAndDeactivated and the daily timeout see
		// zero active customers.
		if (customers.Contains(c))
		{
			customers.Remove(c);
		}
	}

	public Customer GetOtherCustomer(Customer me)
	{
		Customer other = null;
		// Returns the first other customer in the waiting state, in arrival order, or null when
		// none.
		foreach (Customer c in customers)
		{
			if (c != me && c.CurState == Customer.Status.waiting)
			{
				other = c;
				break;
			}
		}
		return other;
	}

	public void Pause(bool bPause)
	{
		// Pauses customers only; the timer and the battle field are untouched here.
		for (int i = 0; i < customers.Count; ++i)
		{
			customers[i].Pause(bPause);
		}
	}

	public PlayerInBattle LocalPlayer()
	{
		// InitSinglePlayer adds exactly one player, so this is null before PrepareBattle and after
		// DoClear.
		if (players.Count > 0)
		{
			return players[0];
		}
		return null;
	}
	
	public List<PlayerInBattle> GetPlayers()
	{
		return players;
	}
	
	private void InitPlayers()
	{
		InitSinglePlayer();
	}
	
	private void InitSinglePlayer()
	{
        DataSysUser user = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;

		PlayerInBattle p = new PlayerInBattle();
		p.MyBattleMgr = this;
        p.Name = user.viewUser.name;
		players.Add(p);
    }

	private void InitSpecialOperations()
	{
		// Challenges keep all three effects off; other modes set them from
		// BattleState.currentShop's effects.
		bDiscount = false;
		bBuyAndGive = false;
		bAllFree = false;

		if (BattleState.currentBattleType != BattleState.BattleType.BattleType_Challenge)
		{
			foreach (PBShopEffect effect in BattleState.currentShop.effects)
			{
				if (effect.effectId == OperationCategory.discount)
				{
					bDiscount = true;
				}
				else if (effect.effectId == OperationCategory.give)
				{
					bBuyAndGive = true;
				}
				else if (effect.effectId == OperationCategory.free)
				{
					bAllFree = true;
				}
			}
		}
	}

	private void InitLevelInfo()
	{
		// DoClear nulls this, so each PrepareBattle after a clear builds a fresh LevelInfo.
		if (currentLevelInfo != null)
		{
			Logger.LogError("try to init level info twice!");
			return;
		}
		
		currentLevelInfo = new LevelInfo();
		currentLevelInfo.Initialize();
	}
	
    public void	SetStatus(BattleStatus newStatus)
	{
		curBattleStatus = newStatus;

        // Entering Fight restarts the frame count, the no-customers prompt and the clock used in
        // spawn logs.
        if (newStatus == BattleStatus.BattleStatus_Fight)
        {
            frames = 0;
            bNoMoreCustomersHinted = false;
            App.TimeClock.ResetTimeSinceStart();
        }
        if(newStatus == BattleStatus.BattleStatus_Embattle)
		{
			bJustBecomeEmabattle = true;
		}
	}

	private void PrepareBattle()
	{
		Logger.LogBattle("PrepareBattle");
		
		// InitInstance must come before the reputation snapshot, since in daily and challenge
		// modes it is what assigns CurrentShop.
		battleState = App.Game.GameStateMgr.ActiveState as BattleState;
		curBattleField = new BattleField();
		curBattleField.Initialize();
		
		InitPlayers();
		InitSpecialOperations();
		InitInstance();
		InitLevelInfo();

		// 记录开始时的店铺声望
		reputationBeforeBattle = CurrentShop.reputation;
		
		App.InputMgr.SetKeyCode(1, KeyCode.UpArrow);
		App.InputMgr.SetKeyCode(2, KeyCode.DownArrow);
	}

	public BattleField CurBattleField
	{
		get { return curBattleField; }
	}
    public BattleState CurBattleState
	{ 
		get { return battleState; }
	}

	public BattleRandom CurBattleRandom
	{
		get { return curRandom; }
	}
	
	public InstanceConfig CurInstance
	{
		get { return curInstanceConfig; }
	}
	
	public LevelInfo CurLevelInfo
	{
		get { return currentLevelInfo; }
	}
	
	public void Exit()
	{
		DoClear();
		SetStatus(BattleStatus.BattleStatus_Exit);
	}
	
	// 清理战场
	public void DoClear()
	{
		// DoClear nulls curBattleField, which is what lets the Prepare status build a new battle
		// next time; potentialCustomers and the checker statuses are instead reset by
		// InitInstance.
		curBattleField.Clear();
		
		for(int i = 0; i < players.Count; ++i)
		{
			players[i].Clear();
		}
		
		foreach(Customer it in customers)
		{
			it.OnBattleQuit();
		}
		customers.Clear();
	
		currentLevelInfo.Clear();
		currentLevelInfo = null;
		
		curBattleField = null;
		
		replayPlayer = null;
		replayRecorder = null;
		players.Clear();

		// The queues are made again by InitInstance, so a replay starts with none left over.
		queues.Clear();
		takeOutQueue = new customerQueue();
		lastQueueIdOfNewCustomer = 0;
	}
	
	private void InitInstance()
	{
        DataSysUser user = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
		
		// Challenge mode builds no queues, so only the daily paths fill queues.
		if (BattleState.currentBattleType == BattleState.BattleType.BattleType_Challenge)
		{
			// 载入关卡
			int instanceId = BattleState.challengeInstanceID;
			curInstanceConfig = App.Game.GDHolder.GetInstanceConfig(instanceId);
			
			// Picks the first owned shop whose type matches the instance's shopType;
			// Instance.CurInstance here reads the config just loaded.
			foreach (var shop in user.viewUser.myCompany.allShops)
			{
				if (shop.type == Instance.CurInstance.shopType)
				{
					CurrentShop = shop;
					break;
				}
			}
			
			curInstanceConfig.Initialize(CurrentShop);
			
			curInstanceConfig.Print();
			
			Logger.LogBattle("init instance " + instanceId);
			
			timeLeftForBattle = curInstanceConfig.totalTime;
			
			potentialCustomers.Clear();
			potentialCustomers.AddRange(curInstanceConfig.customers);
			
			customers.Clear();
			
			successCheckerStatus.Clear();
			for (int i = 0; i < curInstanceConfig.SuccessCheckers.Count; ++i)
			{
				checkerStatus status = new checkerStatus();
				status.index = i;
				status.bPass = false;
				successCheckerStatus.Add(status);
			}
		}
		else
		{
			CurrentShop = BattleState.currentShop;

			// Seat queues are created before the instance loads, one per queue the shop has.
			customerQueueCount = CurrentShop.customerQueueCount;
			
			for(int i = 0; i < customerQueueCount; ++i)
			{
				customerQueue queue = new customerQueue();
				queue.queueId = i; 
				queues.Add(queue);
			}
				
			if (BattleState.currentBattleType == BattleState.BattleType.BattleType_Daily && BattleState.IsRestartingDaily)
			{
				// The day was begun before: its instance is saved and the world has moved on.
				BattleState.IsRestartingDaily = false;
				curInstanceConfig = SaveLoadMgr.LoadShopInstance(App.Game.currentSaveSlotId, CurrentShop.id, BattleState.dailyReEnterInstance_name);
			}
			else if (BattleState.currentBattleType == BattleState.BattleType.BattleType_Daily)
			{
				// Daily instances are stored under the current world date string; if none loads, a
				// new one is generated for the shop.
				curInstanceConfig = SaveLoadMgr.LoadShopInstance(App.Game.currentSaveSlotId, CurrentShop.id, App.Game.World.GetDateTimeString());
				if (curInstanceConfig == null)
				{
					Logger.LogError("!!未能正确加载到关卡 " + App.Game.World.GetDateTimeString());
					Logger.Log("重新生成...");
					curInstanceConfig = InstanceConfig.CreateDailyInstance(CurrentShop, true);

				}
				
				// The flag keeps the day's simulated takings off the shop the player runs.
				CurrentShop.bPlayerOperatingNow = true;
				CurrentShop.lastDayIncome = 0;
				CurrentShop.lastDayDebt = 0;
				App.Game.World.TimeElipse();
				CurrentShop.bPlayerOperatingNow = false;
				SaveLoadMgr.SaveWorld(App.Game.currentSaveSlotId);
				SaveLoadMgr.SaveUserData(App.Game.currentSaveSlotId);
			}
			else if (BattleState.currentBattleType == BattleState.BattleType.BattleType_Daily_ReEnter)
			{
				curInstanceConfig = SaveLoadMgr.LoadShopInstance(App.Game.currentSaveSlotId, CurrentShop.id, BattleState.dailyReEnterInstance_name);
			}
			
			// Both modes start the countdown at the instance's total time, so a timer is running
			// whenever customers are scheduled.
			timeLeftForBattle = curInstanceConfig.totalTime;
			
			potentialCustomers.Clear();
			potentialCustomers.AddRange(curInstanceConfig.customers);
			if(potentialCustomers.Count == 0)
			{
				Logger.LogError("!!!!!错误，没有生成顾客!!!!");
			}
			
			customers.Clear();
			
			successCheckerStatus.Clear();
			for (int i = 0; i < curInstanceConfig.SuccessCheckers.Count; ++i)
			{
				checkerStatus status = new checkerStatus();
				status.index = i;
				status.bPass = false;
				successCheckerStatus.Add(status);
			}
		}
	}
	
	public void Update(float elapsedTime)
	{
		// Time not run as frames carries over, so across ticks the frames match the total elapsed
		// time.
		float timeShouldHandled = elapsedTime + timeNotCounted;
		int frameShouldHandled = (int)(timeShouldHandled / frameInterval);

		switch (curBattleStatus)
		{
		case BattleStatus.BattleStatus_Prepare:
		{
			// curBattleField is null only before the first build or after DoClear, so preparation
			// happens once per battle.
			if (curBattleField == null)
			{
				PrepareBattle();

				SetStatus(BattleStatus.BattleStatus_Embattle);

				lastSecondAfterFight = 0;
				embattleTime = embattleDuration;
				timeStartFight = Time.realtimeSinceStartup;
			}
			break;
		}

		case BattleStatus.BattleStatus_Embattle:
		{						
			// Nothing in Update leaves Embattle; once the countdown runs out the status waits for
			// Fight() to be called.
			if (embattleTime > 0)
			{
				if (bJustBecomeEmabattle)
				{
					bJustBecomeEmabattle = false;
				}

				bool oldEm = embattleTime > embattleTimeShowInfoThreshold;
				
				embattleTime -= Time.deltaTime;
				if (embattleTime <= embattleTimeShowInfoThreshold && oldEm)
				{
					App.Game.GUIFrameMgr.Active(GUIFrameID.BattleUIFrame);
				}
				BattleUIFrame.Instance.OnQueueCountChange(customerQueueCount);
			}

			break;
		}

		case BattleStatus.BattleStatus_Fight:
		{
			// 更新逻辑
			//===========
			for (int i = 0; i < frameShouldHandled; ++i)
			{
				// Per frame: battle logic, then replay input for this frame number, then queued
				// manipulations stamped with the same frame, then the counter advances.
				UpdateBattle();
				if (replayPlayer != null)
				{
					replayPlayer.Update(frames);
				}
				ExecuteManipulations();
				++frames;
			}
			
			// Only the remainder smaller than one frame is carried forward.
			previousUpdatedTime = frameShouldHandled * frameInterval;
			timeNotCounted = elapsedTime + timeNotCounted - previousUpdatedTime;
			break;
		}
		}
	}
	
	public void ZoomInCamera()
	{
        // Looks the camera up by name on each call; missing camera or component makes the call do
        // nothing.
        GameObject camObj = GameObject.Find("Main Camera");
        if (camObj != null)
        {
            mainCam = camObj.GetComponent<TweenableCamera>();
            if (mainCam != null)
            {
                mainCam.StartZoomIn();
            }
        }		
	}
    private void ZoomOutCamera()
    {
        GameObject camObj = GameObject.Find("Main Camera");
        if (camObj != null)
        {
            mainCam = camObj.GetComponent<TweenableCamera>();
            if (mainCam != null)
            {
                mainCam.StartZoomOut();
            }
        }
    }
	public void Fight()
	{
		// A new recorder and result per fight; the recorder starts from BattleState.CurSeed.
		replayRecorder = new ReplayRecorder();
		result = new BattleResult();
		replayRecorder.Start(BattleState.CurSeed);
		
		SetStatus(BattleStatus.BattleStatus_Fight);
		
		UIUtil.ShowToast(App.StringResCtrl.GetMutiText("battle_text_4"));
		
		if (OnStart != null)
		{
			OnStart();
		}

	    // Activates a newbie guide when the world date is year 1, month 1, day 2.
	    if (App.Game.World.Year == 1 && App.Game.World.Month == 1 && App.Game.World.Day ==2 )
	    {
	        App.Game.NewbieGuideMgr.ActiveGuides(52006);
	    }

	}

    // starCount 为应得的星星数
	public void Finish(bool localPlayerWin, bool isTimeOut, int starCount, bool bGiveup = false)
	{
		// Finish status comes first, so PopCustomerInQueue and LoseCustomersInQueue stop working
		// right away; the replay attached to the result is null if Fight never created a recorder.
		SetStatus(BattleStatus.BattleStatus_Finish);

		replayPlayer = null;
		
		result.Initiate(localPlayerWin, isTimeOut, starCount, replayRecorder == null ? null : replayRecorder.GetReplay(), bGiveup);
		
		App.Game.GUIFrameMgr.Active(GUIFrameID.BattleResultFrame);
		
		// 设置顾客状态
		for(int i = 0; i < customers.Count; ++i)
		{
			Customer c = customers[i];
			// Take-out orders go to prepareToLeave, and every other customer goes straight to
			// leaving.
			if(c.IsTakeOutOrder)
			{
				c.SetState(Customer.Status.prepareToLeave);
			}
			else
			{
				c.SetState(Customer.Status.leaving);
			}
        }
		// The battle HUD closes after the customers' last states: a take-out order paying here flies
		// its coins to the HUD's money icon.
		App.Game.GUIFrameMgr.DeActive(GUIFrameID.BattleUIFrame, false);
		
		if (localPlayerWin)
		{
			App.SndMgr.Play("snd_win", false, 1, false);
		}

		// Set whenever the battle ends with a single queue that still has waiting customers,
		// whatever the cause of the ending.
		if (customerQueueCount == 1 && queues[0].customers.Count > 0)
		{
			bCustomersLeftInQueueWhenTimeOut = true;
		}

		App.SndMgr.StopBkMusic();
		
		if (OnFinish != null)
		{
			OnFinish();
		}
	}

	public void GiveupBattle()
	{
		Logger.LogBattle("失败");

		// A give-up is a loss with 0 stars and the give-up flag set.
		Finish(false, false, 0, true);

		PostManipulation(new BattleFinishManipulation(0));
	}

	public void EndBattleInAdvance()
	{
		// 提前打烊
		int sucess = CheckInstanceSucess();
		// Closing early counts as a win with the current star count: 3 goals with 1 met gives a
		// win with 1 star, and even 0 stars is passed as a win.
		Finish(true, false, sucess, false);

		PostManipulation(new BattleFinishManipulation(0));
	}

	private void OnTimeout()
	{
		// Both handled causes settle by star count; any other cause does nothing here.
		if (loseCause == LoseCause.LoseCause_NotEnoughCustomer)
		{
			OnAddMoreTimeCancel();
		}
		else if (loseCause == LoseCause.LoseCause_TimeOut)
		{
			OnAddMoreTimeCancel();
		}
	}
	private void OnAddMoreTimeConfim()
	{
		// Extends the running countdown by 30 seconds.
		timeLeftForBattle += 30;
	}
	private void OnAddMoreTimeCancel()
	{
		// 根据完成情况走
		int result = CheckInstanceSucess();
		// Any star is a win posted with finish manipulation 1; no stars is a timed-out loss posted
		// with 0.
		if (result > 0)
		{
			Logger.LogBattle("胜利，星数 " + result);
			Finish(true, true, result, false);
			PostManipulation(new BattleFinishManipulation(1));
		}
		else
		{
			Logger.LogBattle("失败");
			Finish(false, true, 0, false);
			PostManipulation(new BattleFinishManipulation(0));
		}
	}

	public bool IsFighting()
	{
		return curBattleStatus == BattleStatus.BattleStatus_Fight;
	}
	
	public float TimeLeft
	{
		get { return timeLeftForBattle; }
	}

	public int CustomerQueueCount
	{
		get { return customerQueueCount; }
		set 
		{ 
			// The field changes before the queues are resized, so daily loops that run to
			// customerQueueCount see the new count.
			customerQueueCount = value;
			
			// 增加队列
			if(queues.Count <= customerQueueCount)
			{
				// Equal counts also enter this branch and rebalance without adding queues.
				int accu = customerQueueCount - queues.Count;
				for(;accu > 0; --accu)
				{
					customerQueue queue = new customerQueue();
					queue.queueId = queues.Count;
					
					queues.Add(queue);
				}
				
				List<InstanceConfig.CustomerOccurance> customerToDispatch = new List<InstanceConfig.CustomerOccurance>();
				
				// 平均顾客数量
				int all = 0;
				int avg = 0;
				// 所有顾客数量
				for(int index = 0; index < queues.Count; ++index)
				{
					all += queues[index].customers.Count;
				}
				// Example: 3 queues holding 7, 0 and 0 customers gives grade 7/3 = 2. The first
				// queue keeps 1, and the 6 pooled customers are shared among the empty queues.
				int grade = all/queues.Count;
				
				for(int index = 0; index < queues.Count; ++index)
				{
					customerQueue queue = queues[index];
					if(queue.customers.Count > 0)
					{
						// Each non-empty queue keeps grade-1 customers, capped so at least its
						// last one goes to the pool; grade 0 sends a whole queue to the pool.
						avg = grade-1;
						if(avg >= queue.customers.Count)
						{
							avg = queue.customers.Count-1;
						}
						if(avg < 0)
						{
							avg = 0;
						}
							
						// Removing at the same index shifts the rest down, so this empties
						// everything from avg onward.
						while(avg < queue.customers.Count)
						{
							customerToDispatch.Add(queue.customers[avg]);
							queue.customers.RemoveAt(avg);
						}
					}
				}
				
				// Queues emptied by the pooling above count as empty too and receive shares.
				int emptyLeft = 0;
				foreach(customerQueue q in queues)
				{
					if(q.customers.Count == 0)
					{
						++emptyLeft;
					}
				}
				
				for(int index = 0; index < queues.Count; ++index)
				{
					customerQueue queue = queues[index];
					if(queue.customers.Count == 0)
					{
						// Integer shares with a shrinking divisor: 7 pooled among 2 empty queues
						// gives 3, then 4, so the last empty queue takes the remainder.
						int share = customerToDispatch.Count / emptyLeft;
						queue.customers.AddRange(customerToDispatch.GetRange(0, share));
						customerToDispatch.RemoveRange(0, share);
						--emptyLeft;
					}
				}
				
				for(int index = 0; index < queues.Count; ++index)
				{
					customerQueue queue = queues[index];
					// Every queue's HUD entry is refreshed, since pooling may have changed any of
					// them.
					int first = -1;
					if(queue.customers.Count > 0)
					{
						first = queue.customers[0].customerID;
					}
					BattleUIFrame.Instance.OnCustomerInQueueChange(index, queue.customers.Count, first);
				}
			}
			else
			{
				// Shrinking drops queues from the end together with whoever waits in them, without
				// any rebalancing.
				int disAccu = queues.Count - customerQueueCount;
				for(;disAccu > 0; --disAccu)
				{
					int index = queues.Count-1;
					queues.RemoveAt(index);
				}
			}
		}
	}

    public PBViewShop CurrentShop
    {
        get { return currentShop; }
        set { currentShop = value; }
    }

    public bool IsDoingDiscount
    {
        get { return bDiscount; }
    }

	public bool CustomersLeftInQueueWhenTimeOut
	{
		get { return bCustomersLeftInQueueWhenTimeOut; }
	}

	public bool ShouldShowAddQueueHint
	{
		get { return bShouldShowAddQueueHint; }
	}

    public bool IsDoingBuyAndGive
    {
        get { return bBuyAndGive; }
    }

    public bool IsDoingAllFree
    {
        get { return bAllFree; }
    }

    public int ComboCount
    {
        get { return comboCount; }
        set 
        {
            comboCount = value;
            // Each assignment above 1 adds 1 reputation, so counts of 2, 3 and 4 in turn give 3;
            // an assignment of 1 only stores the value.
            if (comboCount > 1)
            {
                Logger.Log("连击X" + comboCount);
				BattleUIFrame.Instance.ShowCombo(comboCount);
                ChangeReputationByComboReward(1);

                if (!App.Game.NewbieGuideMgr.bComboNBPlayed )
                {
                    App.Game.NewbieGuideMgr.ActiveGuides(52013);
                }
            }
			else if(comboCount == 0)
			{
				BattleUIFrame.Instance.HideCombo();
			}
        }
    }

    private void ChangeReputationByComboReward(int delta)
    {

        DataSysUser user = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
        // The reward goes to Instance's current shop, and a GUI message carries the same delta.
        user.ChangeReputation(Instance.CurrentShop, delta);
       
        QuickParamMsg _msg = new QuickParamMsg("BattleComboRewardMsg");
        _msg._int = delta;
        App.Game.GUIFrameMgr.GUIMsgMgr.SendMsg(_msg);
    }

	public void PrepareReplay(Replay playback)
	{
		// While a replay player exists, PostManipulation drops new posts; Finish clears it.
		replayPlayer = new ReplayPlayer(playback);
		replayPlayer.Prepare(this);	
	}
	
	public Replay GetPlayback()
	{
		// Null until Finish initiates the result with a recorded replay.
		if (result != null)
		{
			return result.Playback;
		}
		
		return null;
	}
	
	public BattleResult MyResult
	{
		get { return result; }
	}

	public void PostManipulation(Manipulation m)
	{
		// Ignored during replay; PostManipulationInternal adds regardless.
		if (!(replayPlayer != null))
		{
			manipulations.Add(m);
		}
	}
	
	public void PostManipulationInternal(Manipulation m)
	{
		manipulations.Add(m);
	}
	
	public bool bBeatCustomerMode = false;
	
	List<Manipulation> manipulations = new List<Manipulation>();
	private bool bNoMoreCustomersHinted = false;

	private void ExecuteManipulations()
	{
		// The count is read once, so only manipulations present at the start are stamped and
		// recorded, and Clear then empties the whole list.
		int cnt = manipulations.Count;
		if (cnt > 0)
		{
			for (int i = 0; i < cnt; ++i)
			{
				Manipulation m = manipulations[i];
				m.frame = this.frames;
				
				replayRecorder.Record(m);
				
				// Each manipulation is recorded; it executes only while
				// BattleState.IsPlayingPlayBack is set.
				if (BattleState.IsPlayingPlayBack)
				{
					m.Execute(this);
				}
			}
			
			manipulations.Clear();
		}
	}
}
