/*
 * Runs the battle screen's HUD. BattleUIFrame receives button and battle messages, registered
 * under hashed names, and ignores most of them while the frame is inactive. It hands the visible
 * work to BattleUIFrameWrapper by naming a wrapper method in CallWapperFunction; the names passed
 * match wrapper methods one for one. The wrapper owns the widgets: it builds the goal-condition
 * and price lists in Awake, shows the start panel, pauses and resumes the active BattleState
 * around the menu and price list, and polls each frame for the timer, the top goal and the
 * add-queue hint. Both halves share BattleMgr.Instance (current instance, queue count, beat mode)
 * and the static BattleState battle type. The battle starts only after a ready2Go message
 * dismisses the start panel, and the pause button stays dead until then.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

/// <summary>
/// Message-facing half of the battle HUD: handlers are found by the hash of a message name, and
/// each handler except quit checks IsActive first.
/// </summary>
public class BattleUIFrame : GUIFrame {

	/// <summary>
	/// Assigned in the constructor, so it holds the most recently constructed frame; nothing here
	/// clears it.
	/// </summary>
	public static BattleUIFrame Instance;

	/// <summary>
	/// False from each Active until ready2Go arrives; while it is false the pause button is
	/// ignored, so the menu cannot open over the start panel.
	/// </summary>
	bool bReady2Go = false;

	public BattleUIFrame(int id) : base(id)
	{
		needBlurScene = false;
		haveShowAnimation = false;
		// Every construction overwrites Instance, so a second frame replaces the first.
		Instance = this;
	}

	public override void Active ()
	{
		base.Active ();
		// Reactivation closes the pause gate again, so pause waits for a fresh ready2Go.
		bReady2Go = false;
	}

	public void FadeIn()
	{
		// The wrapper tweens the panel alpha from 0 to 1 over one second, then shows a toast.
		CallWapperFunction("FadeIn");
	}

	void HandlerBtnQuitBattleMsg(GUIMsg msg)
	{
        // Handled whether or not the frame is active, and passed straight to BattleMgr.
        BattleMgr.Instance.GiveupBattle();
	}

	void HandlerBtnPauseMsg(GUIMsg msg)
	{
		// Three guards in order: inactive frame, a running newbie guide, and a start panel not yet
		// dismissed. Any one of them makes the button do nothing.
		if (!IsActive)
		{
			return;
		}

        if (App.Game.NewbieGuideMgr.IsDoingGuide)
        {
            return;
        }

        if (!bReady2Go)
        {
            return;
        }

        // ShowMenuDialog pauses the BattleState before it swaps the HUD groups for the menu.
        CallWapperFunction("ShowMenuDialog");
	}

	void HandlerBtnContinueBattleMsg(GUIMsg msg)
	{
		if (!IsActive)
		{
			return;
		}

		// ContinueBattle unpauses and brings back the groups the menu hid.
		CallWapperFunction("ContinueBattle");
	}

	void HandlerBattleCloseMenuMsg(GUIMsg msg)
	{
		if (!IsActive)
		{
			return;
		}

		// In the wrapper, CloseMenu hides the price list, unpauses, and restores the HUD groups.
		CallWapperFunction("CloseMenu");
	}

	void HandlerBtnPriceListBattleMsg(GUIMsg msg)
	{
		if (!IsActive)
		{
			return;
		}

		// Flips the price list's visibility and pauses the battle; CloseMenu is the path that
		// unpauses.
		CallWapperFunction("ShowPriceList");
	}

    void HandleEarnMoneyMsg(GUIMsg msg)
    {
        if (!IsActive)
        {
            return;
        }

        // The as-cast yields null for any other message type, so senders must use QuickParamMsg
        // and put the amount in _int.
        QuickParamMsg param = msg as QuickParamMsg;
        
        // RefreshMoney pulses the label and sets its text from the total pay in the battle
        // statistics, not from the delta.
        CallWapperFunction("RefreshMoney", param._int);
    }

    void HandleEarnReputationMsg(GUIMsg msg)
    {
        if (!IsActive)
        {
            return;
        }

        QuickParamMsg param = msg as QuickParamMsg;
        CallWapperFunction("RefreshReputation", param._int);
    }

    void HandleComboRewardMsg(GUIMsg msg)
    {
        if (!IsActive)
        {
            return;
        }

        QuickParamMsg param = msg as QuickParamMsg;
        // Also routed to RefreshReputation, so a combo reward redraws the reputation total.
        CallWapperFunction("RefreshReputation", param._int);
    }

    void HandleEarnReputation(GUIMsg msg)
    {
        if (!IsActive)
        {
            return;
        }

        QuickParamMsg param = msg as QuickParamMsg;
        CallWapperFunction("RefreshReputation", param._int);
    }

	void HandlerBtnRestartBattleMsg(GUIMsg msg)
	{
		if (!IsActive)
		{
			return;
		}

		// A restarted business day is still that day's business: it stays Daily and plays the day's
		// saved instance again.
		if (BattleState.currentBattleType == BattleState.BattleType.BattleType_Daily)
		{
			BattleState.IsRestartingDaily = true;
			// Kept in static BattleState fields, which outlive the scene reload that follows.
			BattleState.dailyReEnterInstance_name = BattleMgr.Instance.CurInstance.name;
		}
		// Unity's LoadScene completes on the next frame, so SwitchTo below runs while the current
		// scene is still loaded.
		UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        App.Game.GameStateMgr.SwitchTo(GameStateID.ST_BATTLE);
	}

	/// <summary>
	/// Keys are SysUtil.StringToHash of each name, so the strings must match what senders hash.
	/// UnRegisterHandlers must list the same twelve name and handler pairs.
	/// </summary>
	internal override void RegisterHandlers (GUIMsgMgr mgr)
	{
		base.RegisterHandlers (mgr);
		mgr.RegisterHandler (SysUtil.StringToHash ("BtnQuitBattleMsg"), HandlerBtnQuitBattleMsg);
		mgr.RegisterHandler (SysUtil.StringToHash ("BtnPauseMsg"), HandlerBtnPauseMsg);
		mgr.RegisterHandler (SysUtil.StringToHash ("BtnContinueBattleMsg"), HandlerBtnContinueBattleMsg);
		mgr.RegisterHandler (SysUtil.StringToHash ("BtnBattleCloseMenuMsg"), HandlerBattleCloseMenuMsg);
		mgr.RegisterHandler (SysUtil.StringToHash ("BtnRestartBattleMsg"), HandlerBtnRestartBattleMsg);
		mgr.RegisterHandler (SysUtil.StringToHash ("BtnBattlePriceListMsg"), HandlerBtnPriceListBattleMsg);
        mgr.RegisterHandler(SysUtil.StringToHash("BattleEarnMoneyMsg"), HandleEarnMoneyMsg);
        mgr.RegisterHandler (SysUtil.StringToHash ("BattleEarnReputationMsg"), HandleEarnReputationMsg);
        mgr.RegisterHandler(SysUtil.StringToHash("BattleComboRewardMsg"), HandleComboRewardMsg);
        mgr.RegisterHandler(SysUtil.StringToHash("ready2Go"), HandleReadyMsg);
        mgr.RegisterHandler(SysUtil.StringToHash ("ChangeQueueCountMsg"), ChangeQueueCount);
        mgr.RegisterHandler(SysUtil.StringToHash("ClickOnBeatBtnMsg"), ClickOnBeatBtn);
	}

	/// <summary>
	/// Mirrors RegisterHandlers pair for pair, base call first as there.
	/// </summary>
	internal override void UnRegisterHandlers (GUIMsgMgr mgr)
	{
		base.UnRegisterHandlers (mgr);
		mgr.UnRegisterHandler (SysUtil.StringToHash ("BtnQuitBattleMsg"), HandlerBtnQuitBattleMsg);
		mgr.UnRegisterHandler (SysUtil.StringToHash ("BtnPauseMsg"), HandlerBtnPauseMsg);
		mgr.UnRegisterHandler (SysUtil.StringToHash ("BtnContinueBattleMsg"), HandlerBtnContinueBattleMsg);
		mgr.UnRegisterHandler (SysUtil.StringToHash ("BtnBattleCloseMenuMsg"), HandlerBattleCloseMenuMsg);
		mgr.UnRegisterHandler (SysUtil.StringToHash ("BtnRestartBattleMsg"), HandlerBtnRestartBattleMsg);
		mgr.UnRegisterHandler (SysUtil.StringToHash ("BtnBattlePriceListMsg"), HandlerBtnPriceListBattleMsg);
        mgr.UnRegisterHandler(SysUtil.StringToHash("BattleEarnMoneyMsg"), HandleEarnMoneyMsg);
        mgr.UnRegisterHandler (SysUtil.StringToHash ("BattleEarnReputationMsg"), HandleEarnReputationMsg);
        mgr.UnRegisterHandler(SysUtil.StringToHash("BattleComboRewardMsg"), HandleComboRewardMsg);
        mgr.UnRegisterHandler(SysUtil.StringToHash("ready2Go"), HandleReadyMsg);
        mgr.UnRegisterHandler(SysUtil.StringToHash("ChangeQueueCountMsg"), ChangeQueueCount);
        mgr.UnRegisterHandler(SysUtil.StringToHash("ClickOnBeatBtnMsg"), ClickOnBeatBtn);
    }

    /// <summary>
    /// The wrapper's private OnQueueCountChange swaps in the one, two or three-queue layout.
    /// </summary>
    public void OnQueueCountChange(int queueCount)
    {

        CallWapperFunction("OnQueueCountChange", queueCount);
    }

	public void OnCustomerInQueueChange(int queueID, int customerInQueue, int firstCustomerID)
	{
        // The three values travel as one CustomerQueueInfo argument; RefreshQueue drops ids the
        // current layout has no item for.
        BattleUIFrameWrapper.CustomerQueueInfo info = new BattleUIFrameWrapper.CustomerQueueInfo();
		info.queueId = queueID;
		info.count = customerInQueue;
        info.firstCustomerID = firstCustomerID;
		CallWapperFunction("RefreshQueue", info);
	}

	public void OnCustomersInTakeOutQueueChange(int customerInQueue)
	{
	}

	public void ShowGoalStar(int index)
	{
		// The wrapper indexes goalStar with no range check; with the three stars Awake builds,
		// valid indexes are 0 to 2.
		CallWapperFunction("ShowGoalStar", index);
	}

    void HandleReadyMsg(GUIMsg msg)
    {
        if (!IsActive)
        {
            return;
        }

        // Opens the pause gate and starts the start panel's exit, which in turn starts the fight
        // 0.3 s later.
        bReady2Go = true;
        CallWapperFunction("HideInfoAtStart");
    }

    void ChangeQueueCount(GUIMsg msg)
    {
        if (!IsActive)
        {
            return;
        }

        // At most three queues. With 3 already, 3 + 1 > 3 shows a toast; with 1 or 2 the player is
        // asked to confirm.
        if (BattleMgr.Instance.CustomerQueueCount + 1 > 3)
        {
            UIUtil.ShowToast("无法增加新的排队队列了");
            return;
        }
        else
        {
            UIUtil.ShowCommonDialog("要增加排队队列么？", OnConfirmChangeQueueCount, null);
        }
    }

    /// <summary>
    /// Runs only from the confirm dialog. Worked: 1 becomes 2 and 2 becomes 3; a count that passes
    /// 3 wraps back to 1.
    /// </summary>
    void OnConfirmChangeQueueCount()
    {
        int count = BattleMgr.Instance.CustomerQueueCount;
        count++;

        if (count > 3)
        {
            count = 1;
        }

        // Written back to BattleMgr before the redraw, so the layout matches the manager's count.
        BattleMgr.Instance.CustomerQueueCount = count;

        OnQueueCountChange(count);
    }

    public void StartShowTakeOutComplete()
    {
        CallWapperFunction("ShowWaiMaiCompleteGroup");
    }

    public void ShowCombo(int count)
    {
        CallWapperFunction("ShowCombo", count);
    }

    public void HideCombo()
    {
        CallWapperFunction("HideCombo");
    }

    void ClickOnBeatBtn(GUIMsg msg)
    {
        if (!IsActive)
        {
            return;
        }
        // Flips the mode in BattleMgr first, so RefreshBeatBtn reads the new value when it picks
        // the colour.
        BattleMgr.Instance.bBeatCustomerMode = !BattleMgr.Instance.bBeatCustomerMode;
        CallWapperFunction("RefreshBeatBtn");
    }

}

/// <summary>
/// Scene-side half of the HUD: holds inspector-set widget references and carries out the frame's
/// requests, plus per-frame polling in Update.
/// </summary>
public class BattleUIFrameWrapper : GUIFrameWrapper
{	
	public UIWidget topBarGroup;
 
	public UIWidget menuDialogGroup;//菜单
	public UIWidget interactBtnGroup;//右下操作按钮

	public UILabel menuDialogContent;
	public UILabel timeLeft;//下部时间计时
	public UILabel reputationEarned;//得声望数
	public UIGrid conditionGrid;
	public GameObject conditionPrefab;
	/// <summary>
	/// Holds only the top-bar items from AddConditionItem, success checkers first and failure
	/// checkers after, in checker order.
	/// </summary>
	List<LevelConditionItem> conditionItems = new List<LevelConditionItem>();

	public UIWidget infoAtStart;//开始时
	public UIGrid conditionGridAtStart;

	public UIWidget priceList;//菜单价格表
	public UIGrid priceListGrid;
	public GameObject priceListPrefab;
	public UILabel moneyEarned;


	public UIWidget queueContainer;//排队队伍
	public Transform oneQueueTrans;
	public Transform twoQueueTrans;
	public Transform threeQueueTrans;
	/// <summary>
	/// Items of the layout currently shown, in child order; a queue id from RefreshQueue indexes
	/// into this list.
	/// </summary>
	List<CustomerQueueItem> queues = new List<CustomerQueueItem> ();
	public GameObject addQueueHintGO;
	public UISprite moneyIcon;//左上角icon
	
	public UISprite reputationIcon;
	public UILabel dateLabel;
	public UILabel goalCaptionLabel;
	public GameObject starGroup;//星星
    public UISprite[] goalStar;
	public LevelConditionItem levelConditionOnTop;//条件
    public UIWidget waimaiCompleteGroup;
	public TweenAlpha waimaiFadeOutTA;
	public TweenScale waimaiBgTS;
	public TweenPosition waimaiMotorTP;
	public TweenScale waimaiHintTS;

    public UIWidget comboGroup;//combo
    public UILabel comboCountLabel;
    public TweenScale comboTS;

    public UISprite beatBtnSprite;
	void Awake()
	{
		// A blank placeholder prefab holds no goal stars; the prefab's three, one a goal, hidden
		// until ShowGoalStar, are made here under starGroup.
		if (goalStar.Length == 0)
		{
			goalStar = new UISprite[3];
			for (int i = 0; i < goalStar.Length; i++)
			{
				goalStar[i] = starGroup.transform.Find("star" + (i + 1)).GetComponent<UISprite>();
				goalStar[i].enabled = false;
			}
		}
		// The condition and price lists read BattleMgr.Instance.CurInstance, so that instance must
		// be set before this component wakes.
		InitLevelConditions ();
		menuDialogGroup.gameObject.SetActive (false);
		InitPriceList ();
		InitStars ();

        CheckBeatBtnVisibility();
	}

    void ShowAddQueueHint(bool bShow)
    {
        addQueueHintGO.SetActive(bShow);
    }

    void CheckBeatBtnVisibility()
    {
        // Tutorial battles hide the beat button; every other battle type shows it.
        if (BattleState.currentBattleType == BattleState.BattleType.BattleType_Tutorial)
        {
            beatBtnSprite.gameObject.SetActive(false);
        }
        else
        {
            beatBtnSprite.gameObject.SetActive(true);
        }
    }

	void Start()
	{
		// Invoke finds the method by its name string, so renaming ShowInfoAtStart must keep this
		// string in step.
		Invoke ("ShowInfoAtStart", 1f);

		priceList.gameObject.SetActive (false);
	}

	void InitStars()
	{
        // Only the two daily battle types set levelConditionOnTop; other types keep the prefab's
        // active state. That state decides whether Update refreshes it every frame.
        if (BattleState.currentBattleType == BattleState.BattleType.BattleType_Daily || BattleState.currentBattleType == BattleState.BattleType.BattleType_Daily_ReEnter)
        {
            DataSysUser user = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
            if (user.viewUser.bGoalReward)
            {
                levelConditionOnTop.gameObject.SetActive(true);
            }
            else
            {
                levelConditionOnTop.gameObject.SetActive(false);
            }
        }
	}

	/// <summary>
	/// Lets HideInfoAtStart run only once; a repeat would add another TweenAlpha and call
	/// StartFight again.
	/// </summary>
	bool bInfoAtStartVisible = true;
	/// <summary>
	/// 窗口弹出效果：从上往下
	/// </summary>
	void ShowInfoAtStart()
	{
		infoAtStart.gameObject.SetActive (true);
		// A new TweenPosition is added here, and HideInfoAtStart fetches it with GetComponent, so
		// the show must have run before the hide.
		TweenPosition tp = infoAtStart.gameObject.AddComponent<TweenPosition> ();
		tp.animationCurve = new AnimationCurve ();
		tp.animationCurve.AddKey (0f, 0f);
		tp.animationCurve.AddKey (1f, 1f);
		// Slides in from 100 units above its rest position over 0.3 s.
		tp.from = new Vector3 (0, 100, 0);
		tp.to = Vector3.zero;
		tp.duration = 0.3f;
		tp.PlayForward ();
		// Leaves no finish callback on the show, so the panel stays up; HideInfoAtStart adds the
		// deactivate callback later.
		tp.onFinished.Clear ();

    }

    void HideInfoAtStart()
    {
		if (!bInfoAtStartVisible)
		{
			return;
		}

		bInfoAtStartVisible = false;
		TweenPosition tp = infoAtStart.GetComponent<TweenPosition> ();
		// Reuses the show tween: reset, then new endpoints move the panel 200 units right in 0.3
		// s.
		tp.ResetToBeginning ();
		tp.duration = 0.3f;
		tp.from = Vector3.zero;
		tp.to = new Vector3 (200, 0, 0);
		tp.PlayForward ();

		// Deactivates the panel once the slide ends.
		tp.onFinished.Add (new EventDelegate (HideInfoAtStartAtOnce));

		// The fade runs over the same 0.3 s as the slide, so the panel is fully faded when it is
		// deactivated.
		TweenAlpha ta = infoAtStart.gameObject.AddComponent<TweenAlpha> ();
		ta.from = 1f;
		ta.to = 0;
		ta.duration = tp.duration;
		ta.animationCurve = new AnimationCurve ();
		ta.animationCurve.AddKey (0,0);
		ta.animationCurve.AddKey (1,1);
		ta.PlayForward ();
        // The Invoke delay equals tp.duration, so the fight starts as the exit animation ends.
        Invoke("StartFight", tp.duration);
    }

    void StartFight()
    {
        BattleMgr.Instance.Fight();
    }

    void HideInfoAtStartAtOnce()
    {
        infoAtStart.gameObject.SetActive(false);
    }

	void RefreshMoney(int delta)
	{
		UIUtil.DoTweenScale(moneyEarned.gameObject, 1.2f, 1f, 0.3f, 0.5f, 1f);
		// N0 adds group separators with no decimals, so 12345 shows as 12,345 in a culture that
		// groups with commas.
		moneyEarned.text = BattleState.Instance.MyStatics.GetTotalPay ().ToString ("N0");
	}

	void RefreshReputation(int delta)
	{
		UIUtil.DoTweenScale(reputationEarned.gameObject, 1.2f, 1f, 0.3f, 0.5f, 1f);

		int nReputation = BattleState.Instance.MyStatics.GetReputation ();
		reputationEarned.text = nReputation.ToString ("N0");
	}

    void AddConditionItem(string text, bool bPass)
    {
        GameObject go = UnityEngine.Object.Instantiate(conditionPrefab) as GameObject;
        LevelConditionItem item =go.GetComponent<LevelConditionItem>();
        item.Init(bPass, text);
        conditionItems.Add(item);
        // Parented under the grid by assigning transform.parent.
        go.transform.parent = conditionGrid.transform;
    }

	void AddConditionItemForInfoAtStart(string text, bool bPass)
	{
		GameObject go = UnityEngine.Object.Instantiate(conditionPrefab) as GameObject;
		LevelConditionItem item =go.GetComponent<LevelConditionItem>();
		item.Init(bPass, text);
		// The start-panel copy hides its checker and is not added to conditionItems, so later
		// updates never reach it.
		item.bShowChecker = false;
		go.transform.parent = conditionGridAtStart.transform;
	}

    void InitLevelConditions()
    {
        DataSysUser dataSysUser = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
        // Without a goal reward, both lists stay empty and the caption shows only the date.
        if (dataSysUser.viewUser.bGoalReward == false)
        {
            goalCaptionLabel.text = App.Game.World.GetLastDateTimeString();
            return;
        }

        InstanceConfig curInstance = BattleMgr.Instance.CurInstance;
        for(int i = 0; i < curInstance.SuccessCheckers.Count; i++)
        {
            InstanceConfig.InstancePerformanceCheck check= curInstance.SuccessCheckers[i];
            bool bPass = false;
            // ConvertLevelCondition reports whether the check passes through the out parameter and
            // returns the display text.
            string text = UIUtil.ConvertLevelCondition(check, out bPass);
            AddConditionItem(text, bPass);
			AddConditionItemForInfoAtStart(text, bPass);
        }

        for (int i = 0; i < curInstance.FailureCheckers.Count; i++)
        {
            InstanceConfig.InstancePerformanceCheck check = curInstance.FailureCheckers[i];
            bool bPass = false;
            string text = UIUtil.ConvertLevelCondition(check, out bPass);
            AddConditionItem(text, bPass);
			AddConditionItemForInfoAtStart(text, bPass);
        }

	    // Daily battle types get the date plus a task caption; all others get a plain goal
	    // caption.
	    if (BattleState.currentBattleType == BattleState.BattleType.BattleType_Daily_ReEnter || BattleState.currentBattleType == BattleState.BattleType.BattleType_Daily)
	    {
		    goalCaptionLabel.text = App.Game.World.GetLastDateTimeString() + " 餐饮协会任务";
	    }
	    else
	    {
		    goalCaptionLabel.text = "您的目标";
	    }
    }

    void UpdateLevelConditions()
    {
        DataSysUser dataSysUser = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
        // Without a goal reward, InitLevelConditions added no items, so there is nothing to
        // update.
        if (dataSysUser.viewUser.bGoalReward == false)
        {
            return;
        }

         InstanceConfig curInstance = BattleMgr.Instance.CurInstance;
        for (int i = 0; i < curInstance.SuccessCheckers.Count; i++)
        {
            InstanceConfig.InstancePerformanceCheck check = curInstance.SuccessCheckers[i];
            bool bPass = false;
            string text = UIUtil.ConvertLevelConditionWithCurrentValue(check, out bPass);
            // conditionItems[i] lines up with SuccessCheckers[i] because success items were added
            // first in the same order; the failure items after them are not refreshed.
            conditionItems[i].UpdateChecker(bPass, text);
        }
    }

	void InitPriceList()
	{
        InstanceConfig curInstance = BattleMgr.Instance.CurInstance;
		// Starting at 0, a header goes before the first dish unless its category is 0, and again
		// at each change. Categories A, A, B give header A, dish, dish, header B, dish. A category
		// that returns after another gets a second header.
		int cur_category = 0;
        for (int i = 0; i < curInstance.Dishes.Count; i++)
        {
            PBViewDish vd = curInstance.Dishes[i];
            DishConfig dc = App.Game.GDHolder.GetDishConfig(vd.type);
            if (cur_category != dc.category)
            {
                cur_category = dc.category;
                AddPriceCategoryItem(cur_category);
            }
            AddPriceItem (vd);
        }
	}

    void AddPriceItem(PBViewDish vd)
    {
		GameObject go = UnityEngine.Object.Instantiate(priceListPrefab) as GameObject;
        PriceItem item = go.GetComponent<PriceItem>();
        item.Init(vd);
        go.transform.parent = priceListGrid.transform;
    }

	void AddPriceCategoryItem(int category)
	{
		// Headers reuse the dish prefab through PriceItem.Init(string); an unlisted category
		// leaves the header text empty.
		GameObject go = UnityEngine.Object.Instantiate(priceListPrefab) as GameObject;
		PriceItem item = go.GetComponent<PriceItem>();
		string strCategory = "";
		switch (category)
		{
		case DishConfig.DishCategory.dish_tea:
			strCategory = "---茶---" ;
			break;
	    case DishConfig.DishCategory.dish_fruitTea:
			strCategory = "---水果茶---" ;
		    break;
	    case DishConfig.DishCategory.dish_juice:
			strCategory = "---果汁---" ;
		    break;
	    case DishConfig.DishCategory.dish_cheeseTea:
			strCategory = "---奶盖茶---" ;
		    break;
	    case DishConfig.DishCategory.dish_Sorbet:
			strCategory = "---冰沙---" ;
		    break;
	    case DishConfig.DishCategory.dish_milkShake:
			strCategory = "---奶昔---" ;
		    break;
	    case DishConfig.DishCategory.dish_milkTea:
			strCategory = "---奶茶---" ;
		    break;
		case DishConfig.DishCategory.dish_speical:
			strCategory = "---特供---" ;
		    break;
		}

		item.Init(strCategory);
        go.transform.parent = priceListGrid.transform;
	}

	void Update()
	{
		BattleState battleState = App.Game.GameStateMgr.ActiveState as BattleState;
		// The timer shows only while BattleMgr reports fighting; at a TimeLeft of 0 or less it
		// shows the rest label instead of a time.
		if (battleState != null && battleState.MyBattleMgr != null && battleState.MyBattleMgr.IsFighting())
		{
			timeLeft.enabled = true;
			if (battleState.MyBattleMgr.TimeLeft > 0)
			{
				timeLeft.text = UIUtil.SecToStr (battleState.MyBattleMgr.TimeLeft);
			}
			else
			{
				timeLeft.text = "休息";
			}
		}
		else
		{
			timeLeft.enabled = false;
		}

        if (levelConditionOnTop.gameObject.activeSelf)
        {
            InstanceConfig curInstance = BattleMgr.Instance.CurInstance;
            // Init runs once per success checker every frame, so the top item ends up showing the
            // last checker's text.
            for (int i = 0; i < curInstance.SuccessCheckers.Count; i++)
            {
                InstanceConfig.InstancePerformanceCheck check = curInstance.SuccessCheckers[i];
                bool bPass = false;
                string text = UIUtil.ConvertLevelCondition(check, out bPass);
                levelConditionOnTop.Init(bPass, text, false);
            }
        }

        // The hint is only turned on here; OnQueueCountChange turns it off when any queue layout
        // appears.
        if (BattleMgr.Instance.ShouldShowAddQueueHint)
        {
            if (addQueueHintGO.activeSelf == false)
            {
                addQueueHintGO.SetActive(true);
            }
        }
	}


	void ShowPriceList()
	{
		if (priceList.gameObject.activeSelf)
		{
			priceList.gameObject.SetActive (false);
		}
		else
		{
			priceList.gameObject.SetActive (true);
		}

        topBarGroup.gameObject.SetActive(false);
        queueContainer.gameObject.SetActive(false);
		interactBtnGroup.gameObject.SetActive (false);
        BattleState battleState = App.Game.GameStateMgr.ActiveState as BattleState;
        if (battleState != null)
        {
            battleState.PauseGame(true);
        }
	}

	void ShowMenuDialog()
	{
		// The menu pauses first, then hides the top bar, queues and action buttons that
		// ContinueBattle restores.
		BattleState battleState = App.Game.GameStateMgr.ActiveState as BattleState;
		if (battleState != null)
		{
			battleState.PauseGame(true);
		}
			
        menuDialogGroup.gameObject.SetActive(true);
        topBarGroup.gameObject.SetActive(false);
        queueContainer.gameObject.SetActive(false);
        interactBtnGroup.gameObject.SetActive(false);

		dateLabel.text = App.Game.World.GetLastDateTimeString ();

		// Refreshes the top-bar checkers with current values while the menu is open.
		UpdateLevelConditions ();

		menuDialogContent.text = App.StringResCtrl.GetMutiText("餐饮协会任务完成状态");


        //原料使用情况...
        List<IngredientStatics> listIngStat = BattleState.Instance.MyStatics.GetIngredientStatics();
        // Ingredient usage is written to the log only; none of it appears in the menu.
        Logger.Log("原料使用情况：");
        foreach (IngredientStatics i in listIngStat)
        {
            string name = App.Game.GDHolder.GetIngredientConfig(i.Type).name;
            Logger.Log(name + ": " + i.Count);
        }
        Logger.Log("---------------");
    }

	void ContinueBattle()
	{
        // Undoes ShowMenuDialog: unpauses, hides the menu, and shows the three HUD groups again.
        BattleState battleState = App.Game.GameStateMgr.ActiveState as BattleState;
        if (battleState != null)
        {
            battleState.PauseGame(false);
        }
        menuDialogGroup.gameObject.SetActive(false);
        topBarGroup.gameObject.SetActive(true);
        queueContainer.gameObject.SetActive(true);
        interactBtnGroup.gameObject.SetActive(true);
	}

	void CloseMenu()
	{
        // Undoes ShowPriceList: unpauses, hides the list, and shows the three HUD groups again.
        BattleState battleState = App.Game.GameStateMgr.ActiveState as BattleState;
        if (battleState != null)
        {
            battleState.PauseGame(false);
        }
        priceList.gameObject.SetActive(false);
        topBarGroup.gameObject.SetActive (true);
        queueContainer.gameObject.SetActive(true);
        interactBtnGroup.gameObject.SetActive(true);
	}

	#region callbacks
	void FadeIn()
	{
		// iTween calls UpdateFadeIn with values from 0 to 1 over one second on an easeInExpo
		// curve, then OnFadeInComplete. Both are looked up by name on this GameObject.
		iTween.ValueTo(
	    gameObject,
	    iTween.Hash(
	        "from", 0,
	        "to", 1,
	        "onupdate", "UpdateFadeIn",
	        "easetype", "easeInExpo",
	        "time", 1,
	        "oncomplete", "OnFadeInComplete")
	    );
	}

	void UpdateFadeIn(float value)
	{
		// Fetches the UIPanel on each update and writes the eased value to its alpha.
		gameObject.GetComponent<UIPanel>().alpha = value;
	}

	void OnFadeInComplete()
	{
		UIUtil.ShowToast(App.StringResCtrl.GetMutiText("battle_text_4"));
	}

	#endregion	

    /// <summary>
    /// 0 hides the container. 1 to 3 hides the hint, shows only the matching layout and rebuilds
    /// queues from its children. Any other count shows the container and leaves queues as it was.
    /// </summary>
    private void OnQueueCountChange(int queueCount)
    {
        if (queueCount == 0)
        {
            queueContainer.gameObject.SetActive(false);
            return;
        }
        else
        {
            if (addQueueHintGO.activeSelf)
            {
                addQueueHintGO.SetActive(false);
            }
            queueContainer.gameObject.SetActive(true);
        }

        if (queueCount == 1)
        {
            oneQueueTrans.gameObject.SetActive(true);
            twoQueueTrans.gameObject.SetActive(false);
            threeQueueTrans.gameObject.SetActive(false);
            queues.Clear ();
            for (int i = 0; i < oneQueueTrans.childCount; i++)
            {
                // Child order sets queue ids: child 0 is queue 0.
                CustomerQueueItem item = oneQueueTrans.GetChild(i).gameObject.GetComponent<CustomerQueueItem>();
                queues.Add(item);
            }
        }
        else if (queueCount == 2)
        {
            oneQueueTrans.gameObject.SetActive(false);
            twoQueueTrans.gameObject.SetActive(true);
            threeQueueTrans.gameObject.SetActive(false);
            queues.Clear ();
            for (int i = 0; i < twoQueueTrans.childCount; i++)
            {
                CustomerQueueItem item = twoQueueTrans.GetChild(i).gameObject.GetComponent<CustomerQueueItem>();
                queues.Add(item);
            }
        }
        else if (queueCount == 3)
        {
            oneQueueTrans.gameObject.SetActive(false);
            twoQueueTrans.gameObject.SetActive(false);
            threeQueueTrans.gameObject.SetActive(true);
            queues.Clear ();
            for (int i = 0; i < threeQueueTrans.childCount; i++)
            {
                CustomerQueueItem item = threeQueueTrans.GetChild(i).gameObject.GetComponent<CustomerQueueItem>();
                queues.Add(item);
            }
        }
    }

	/// <summary>
	/// Carries one queue's id, customer count and first customer id from the frame to RefreshQueue.
	/// </summary>
	public class CustomerQueueInfo
	{
		public int queueId;
		public int count;
        public int firstCustomerID;
	}


	void RefreshQueue(CustomerQueueInfo info)
	{
		// Ids at or past the current layout's item count are dropped, for example id 2 while the
		// two-queue layout is shown.
		if (info.queueId < queues.Count)
		{
            queues[info.queueId].RefreshUI(info.count, info.firstCustomerID);
		}
	}

	public void ShowGoalStar(int index)
	{
        goalStar[index].enabled = true;
	}

    void ShowWaiMaiCompleteGroup()
    {
        // Alpha goes back to 1 before the three tweens restart from their beginning, so a group
        // left faded shows fully again.
        waimaiCompleteGroup.gameObject.SetActive(true);
        waimaiCompleteGroup.alpha = 1f;
        waimaiBgTS.ResetToBeginning();
        waimaiMotorTP.ResetToBeginning();
        waimaiHintTS.ResetToBeginning();
        waimaiBgTS.PlayForward();
        waimaiMotorTP.PlayForward();
        waimaiHintTS.PlayForward();

    }

	public void WaiMaiCompleteGroupFadeOut()
	{
		// Enabled before the reset and play, so the fade runs from its start even if the tween was
		// switched off.
		waimaiFadeOutTA.enabled =true;
		waimaiFadeOutTA.ResetToBeginning ();
		waimaiFadeOutTA.PlayForward ();
	}

	public void HideWaiMaiCompleteGroup()
	{
		waimaiCompleteGroup.gameObject.SetActive (false);
	}

    public void ShowCombo(int count)
    {
        comboGroup.gameObject.SetActive(true);
        // A count of 4 shows the combo text followed by X4.
        comboCountLabel.text = "连续上菜X" + count;

        comboTS.enabled = true;
        comboTS.ResetToBeginning();
        comboTS.PlayForward();

        // The sound plays for any count of 1 or more; a lower count updates the label silently.
        if (count >= 1)
        {
            App.SndMgr.Play("snd_combo");
        }
    }

    public void HideCombo()
    {
        comboGroup.gameObject.SetActive(false);
    }

    void RefreshBeatBtn()
    {
        // Red shows beat mode is on; the fixed RGB colour below is used when it is off.
        if (BattleMgr.Instance.bBeatCustomerMode)
        {
            beatBtnSprite.color = Color.red;
        }
        else
        {
            beatBtnSprite.color = new Color(0.8962264f, 0.4341726f, 0.2494f);
        }
    }
}
