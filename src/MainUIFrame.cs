/*
 * Controls the main build-mode screen. Each button message is bound in RegisterHandlers to a
 * handler. Most handlers do nothing unless the frame is active; otherwise they close this frame
 * and open another frame, or change the game state. Visual work is handed to the companion wrapper
 * by method name through CallWapperFunction. OnActivated chooses, in order, between the month
 * report, the first-month guide steps, world-event frames, a missed-date notice and the demo-end
 * dialog. The static Instance, wishes2Choose and the wish-detail fields are shared with the
 * wrapper, which reads them back.
 */
using UnityEngine;
using System.Collections.Generic;
using Sandbox;

public class MainUIFrame : GUIFrame
{



    /// <summary>
    /// Stores itself in the static Instance, so the most recently constructed frame is the one the
    /// wrapper reaches. It also turns off scene blur and the show animation and asks for the
    /// resource bar.
    /// </summary>
    public MainUIFrame(int id)
		: base(id)
    {
        UIExpand = true;
        Instance = this;
        needBlurScene = false;
        haveShowAnimation = false;
		needResBarType = ENeedResBarType.eNeed;
    }
    /// <summary>
    /// NormalState runs before UpdateMainUIValue, and the latter acts only while root exists and is
    /// active.
    /// </summary>
    public override void Active()
    {
        base.Active();
		NormalState();
		UpdateMainUIValue();
    }

    public override void OnActivated()
    {
        base.OnActivated();
        // A month report plays only once per month end: lastDate_month of 0 means no month has
        // ended yet, and the world's flag, cleared when a day passes, stops a later activation
        // from opening the report again.
        if (App.Game.World.lastDate_month > 0 && App.Game.World.lastDate_month != App.Game.World.Month && !App.Game.World.bMonthReportPlayed)
        {
            App.Game.World.bMonthReportPlayed = true;
            App.Game.GUIFrameMgr.Active(GUIFrameID.MonthReportFrame);
            // Hides the wrapper's player image, buttons and labels so they are not left visible
            // under the report.
            Instance.ShowButtons(false);
        }
        else
        {
            // Precondition: the active game state must be a BuildState, because its current shop
            // is read straight away.
            BuildState state = App.Game.GameStateMgr.ActiveState as BuildState;
            Logger.LogYellow("本月收入 " + state.currentShop.thisMonthIncome);

            // This guide branch runs only in year 1, month 1. Days 1, 2, 3, 5 and 8 always return
            // early, so world events, the missed-date notice and the demo check are skipped on
            // those days. Day 4 returns only while a guide step is active. Day 7, day 6 and days
            // after 8 fall through to the checks below.
            if (App.Game.NewbieGuideMgr.bEnable)
            {
                if (App.Game.World.Year == 1 && App.Game.World.Month == 1)
                {
                    if (App.Game.World.Day == 1)
                    {
                        App.Game.NewbieGuideMgr.ActiveGuides(52005);
                        return;
                    }
                    else if (App.Game.World.Day == 2)
                    {
                        // On day 2, an active index of exactly 9 lets the running guide continue.
                        // Any other index, including -1, starts guide 52007.
                        if (App.Game.NewbieGuideMgr.ActiveIndex == 9)
                        {
                            // The step is not advanced here; the wrapper's PendingDoNextNBStep
                            // calls NextStep one second later through Unity's Invoke.
                            this.CallWapperFunction("PendingDoNextNBStep");
                        }
                        else
                        {
                            App.Game.NewbieGuideMgr.ActiveGuides(52007);
                        }
                        return;
                    }
                    else if (App.Game.World.Day == 3)
                    {
                        // An index of -1 means no guide step is running. Any other value makes the
                        // running guide advance after the wrapper's delay; otherwise guide 52008
                        // is started.
                        if (App.Game.NewbieGuideMgr.ActiveIndex != -1)
                        {
                            this.CallWapperFunction("PendingDoNextNBStep");
                        }
                        else
                        {
                            App.Game.NewbieGuideMgr.ActiveGuides(52008);
                        }
                        return;
                    }
                    else if (App.Game.World.Day == 4)
                    {
                        if (App.Game.NewbieGuideMgr.ActiveIndex != -1)
                        {
                            this.CallWapperFunction("PendingDoNextNBStep");
                            return;
                        }
                    }
                    else if (App.Game.World.Day == 5)
                    {
                        // Same rule as day 3: advance a running guide after the delay, or start
                        // guide 52010 when none is running.
                        if (App.Game.NewbieGuideMgr.ActiveIndex != -1)
                        {
                            this.CallWapperFunction("PendingDoNextNBStep");
                        }
                        else
                        {
                            App.Game.NewbieGuideMgr.ActiveGuides(52010);
                        }
                        return;
                    }
                    else if (App.Game.World.Day == 7)
                    {
                        
                        
                    }
                    else if (App.Game.World.Day == 8)
                    {
                        // On day 8, a running guide is advanced. Otherwise guide 52016 starts only
                        // while bPhonePlayed is false, so once that flag is set, day 8 passes with
                        // nothing started.
                        if (App.Game.NewbieGuideMgr.ActiveIndex != -1)
                        {
                            this.CallWapperFunction("PendingDoNextNBStep");
                        }
                        else
                        {
                            if (!App.Game.NewbieGuideMgr.bPhonePlayed)
                            {
                                App.Game.NewbieGuideMgr.ActiveGuides(52016);
                            }
                        }
                        return;
                    }
                }


            }
            
            // One CafeStar event is enough to choose the star result frame. For example, events
            // [other, CafeStar] stop the loop at the second item, clear the whole list and open
            // CafeStarResultFrame. With no CafeStar event, the list is left untouched and
            // WorldEventFrame opens.
            if (App.Game.World.currentWorldEvents.Count > 0)
            {
                bool hasCafeStars = false;
                foreach (WorldEventConfig wc in App.Game.World.currentWorldEvents)
                {
                    if (wc.effectType == (int)WorldEventConfig.EEffectType.CafeStar)
                    {
                        hasCafeStars = true;
                        break;
                    }
                }

                

                if (hasCafeStars)
                {
                    App.Game.World.currentWorldEvents.Clear();
                    App.Game.GUIFrameMgr.Active(GUIFrameID.CafeStarResultFrame);
                }
                else
                {
                    App.Game.GUIFrameMgr.Active(GUIFrameID.WorldEventFrame);
                }
            }

            DataSysUser du = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;

            // The missed-date notice shows once, because the flag is reset right after the dialog
            // is requested. The character is looked up by the stored role id.
            if (du.viewUser.bDatingWithSomeoneFailed)
            {
                Sandbox.Character target = App.Game.World.GetCharacterByID(du.viewUser.roleIdOfDatingFailed);
                UIUtil.ShowCommonDialog("由于爽约，与" + target.GetFullName() + " 的关系降低了", null);
                du.viewUser.bDatingWithSomeoneFailed = false;
            }

            // All three conditions must hold together. Year 1, month 2, day 1 passes nothing,
            // while month 2, day 2 hides the buttons and shows the closing dialog, whose callback
            // OnDemoFinish opens QueryFrame.
            if (App.Game.World.year == 1 && App.Game.World.month >= 2 && App.Game.World.day >= 2)
            {
                ShowButtons(false);
                UIUtil.ShowCommonDialog("您已经游玩了DEMO的所有内容。如果有任何意见建议，请通过QQ群[f56b0e]100000000[-]反馈", OnDemoFinish);
            }
        }

        
       
    }

    void OnDemoFinish()
    {
        App.Game.GUIFrameMgr.Active(GUIFrameID.QueryFrame);
    }

    /// <summary>
    /// Returns false only when the camera is moving, surrounding or paused in its surround mode and
    /// no view change has begun. Every other camera state, or a view change already underway, gives
    /// true. The cast assumes the camera AI is a NormalCamAI.
    /// </summary>
    private bool CamSourounding()
    {
        NormalCamAI cam = App.Game.LogicSceneMgr.Camera.CameraAI as NormalCamAI;
        if ((cam.CameraSurroundState == NormalCamAI.SurroundState.Moving) || (cam.CameraSurroundState == NormalCamAI.SurroundState.NormalSurround) || (cam.CameraSurroundState == NormalCamAI.SurroundState.Pause))
        {
            if (cam.ChangeViewBegin == false)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// The rebuild is done entirely by the wrapper method named InitFrame.
    /// </summary>
    public void RefreshUI()
    {
		this.CallWapperFunction("InitFrame");
    }

    public override void DeActive()
    {
        base.DeActive();
    }

    /// <summary>
    /// Page sliding, left here and right below, is done by the wrapper methods of the same names.
    /// </summary>
    public void SlideToLeftPage()
    {
        CallWapperFunction("SlideToLeftPage");
    }

    public void SlideToRightPage()
    {
        CallWapperFunction("SlideToRightPage");
    }

    public void NormalState()
    {
        UIExpand = true;
    }

    /// <summary>
    /// Registered under BtnSingleAttackMsg. Messages that arrive while this frame is inactive are
    /// ignored, which is the guard repeated in most handlers below.
    /// </summary>
    private void BtnChallegeMsg(GUIMsg msg)
    {
        if (IsActive == false)
        {
            return;
        }

        App.Game.GUIFrameMgr.DeActive(GUIFrameID.MainUIFrame, false);
        App.Game.GUIFrameMgr.Active(GUIFrameID.ChallengeFrame);
    }

    /// <summary>
    /// Fills BattleState's static fields first: battle type, the current shop and the first
    /// challenge level of the current world effect. Only then does it close this frame and darken
    /// the screen, so the fields are already set when the timer callback switches state. It
    /// requires challengeLevels to hold at least one entry.
    /// </summary>
    void OnChallengeConfirm()
    {
        UnityEngine.Debug.Log("goto battle state");


        App.Game.DataMgr.GetDataSys(DataSysID.User);

        BuildState state = App.Game.GameStateMgr.ActiveState as BuildState;

        BattleState.currentBattleType = BattleState.BattleType.BattleType_Challenge;
        BattleState.currentShop = state.currentShop;

        BattleState.challengeInstanceID = App.Game.World.currentWorldEffect.challengeLevels[0];
        App.Game.GUIFrameMgr.DeActive(GUIFrameID.MainUIFrame, false);

        UIUtil.DarkScreenByScreenAnim();

        // The state switch is deferred by 1 second on App.TimeClock, which leaves the darkening to
        // play before SwithToBattleAfterTime runs.
        App.TimeClock.SetTimer(1, new Clock.TimeOverHandle(SwithToBattleAfterTime));
    }

    void OnChallengeCancel()
    {

    }

    void SwithToBattleAfterTime()
    {
        BuildState.SwitchToBattleState();
    }

    private void BtnSettingMsg(GUIMsg msg)
    {
        if (IsActive == false)
        {
            return;
        }
        App.Game.GUIFrameMgr.Active(GUIFrameID.SettingsUIFrame);
    }
    /// <summary>
    /// Does nothing unless the phone is unlocked (bCellPhone). A running guide is advanced before
    /// both the bag frame and this frame close and the phone frame opens.
    /// </summary>
    void HandleCheckPhoneMsg(GUIMsg msg)
    {
        if (IsActive == false)
        {
            return;
        }

        DataSysUser ds = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
        if (!ds.viewUser.bCellPhone)
        {
            return;
        }

        if (App.Game.NewbieGuideMgr.IsDoingGuide)
            App.Game.NewbieGuideMgr.NextStep();

        App.Game.GUIFrameMgr.DeActive(GUIFrameID.BagFrame, false);
        App.Game.GUIFrameMgr.DeActive(GUIFrameID.MainUIFrame, false);
        App.Game.GUIFrameMgr.Active(GUIFrameID.PhoneFrame);
    }
    
    

   

    /// <summary>
    /// Registered under BtnChaptersMsg and gated on bCafe. Unlike most handlers, it keeps this
    /// frame active and only hides its buttons before opening ShopBrowserFrame on top.
    /// </summary>
    void HandleShopMsg(GUIMsg msg)
    {
        if (IsActive == false)
        {
            return;
        }

        DataSysUser ds = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
        if (!ds.viewUser.bCafe)
        {
            return;
        }

        if (App.Game.NewbieGuideMgr.IsDoingGuide)
            App.Game.NewbieGuideMgr.NextStep();

        ShowButtons(false);

        App.Game.GUIFrameMgr.Active(GUIFrameID.ShopBrowserFrame);
    }

    /// <summary>
    /// Gated on bCity. It finds the current shop's block in city 0 and hands it to CityBlockFrame
    /// through a static field. A missing block is only logged: null is still stored and city mode
    /// is still entered.
    /// </summary>
    void HandleCitysMsg(GUIMsg msg)
    {
        if (IsActive == false)
        {
            return;
        }

        DataSysUser ds = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
        if (!ds.viewUser.bCity)
        {
            return;
        }

        if (App.Game.NewbieGuideMgr.IsDoingGuide)
            App.Game.NewbieGuideMgr.NextStep();

        
        App.Game.GUIFrameMgr.DeActive(GUIFrameID.MainUIFrame, false);
        BuildState state = App.Game.GameStateMgr.ActiveState as BuildState;

        Sandbox.CityBlock blockToShowDetail = App.Game.World.GetCityByID(0).GetBlockByID(state.currentShop.blockID);
        if (blockToShowDetail == null)
        {
            Logger.LogError("无法找到city block, id: " + state.currentShop.blockID);
        }
        CityBlockFrame.blockToShowDetail = blockToShowDetail;

        SwitchToCityMode();

    }


    void HandleGo2CityBlockMsg(GUIMsg msg)
    {
        if (IsActive == false)
        {
            return;
        }

        // The cast assumes a QuickParamMsg whose _int carries the block id to look up in city 0.
        QuickParamMsg p = msg as QuickParamMsg;
       

        Sandbox.CityBlock blockToShowDetail = App.Game.World.GetCityByID(0).GetBlockByID(p._int);
        if (blockToShowDetail == null)
        {
            Logger.LogError("无法找到city block, id: " + p._int);
        }
        CityBlockFrame.blockToShowDetail = blockToShowDetail;

        SwitchToCityMode();
    }

    /// <summary>
    /// Fades the screen to dark, then after 0.5 seconds SwithToCityAfterTime changes state, so the
    /// switch happens behind the fade.
    /// </summary>
    public void SwitchToCityMode()
    {
        App.Game.GUIFrameMgr.FadeInDarkScreen();
        App.TimeClock.SetTimer(0.5f, new Clock.TimeOverHandle(SwithToCityAfterTime));
    }

    void SwithToCityAfterTime()
    {
        App.Game.GUIFrameMgr.DeActive(GUIFrameID.CityMapsFrame, false);

        // The view-city-block state is queued as the waiting state before the switch to loading.
        // The loading parameter names ST_VIEWCITYBLOCK as the state to go to after loading
        // "cityBlock".
        App.Game.GameStateMgr.PushWaitingState(GameStateID.ST_VIEWCITYBLOCK, new BuildStateParam());

        LoadingStateParam loadingPara = new LoadingStateParam("cityBlock", GameStateID.ST_VIEWCITYBLOCK, true);
        App.Game.GameStateMgr.SwitchTo(GameStateID.ST_LOADING, loadingPara);
    }
	

    /// <summary>
    /// Each message name is hashed with SysUtil.StringToHash and bound to a handler. A name must
    /// match exactly what UI items send; for example, the wrapper sets "StartRunShopMsg" on the
    /// start button.
    /// </summary>
    internal override void RegisterHandlers(GUIMsgMgr mgr)
    {
        base.RegisterHandlers(mgr);

        mgr.RegisterHandler(SysUtil.StringToHash("BtnSingleAttackMsg"), BtnChallegeMsg);
        mgr.RegisterHandler(SysUtil.StringToHash("BtnSettingMsg"), BtnSettingMsg);
        mgr.RegisterHandler(SysUtil.StringToHash("BtnShowBoxesMsg"), ShowBoxes);
        mgr.RegisterHandler(SysUtil.StringToHash("BtnChangeHardnessMsg"), ChangeHardness);
        mgr.RegisterHandler(SysUtil.StringToHash("BtnConfirmHardnessMsg"), ConfirmHardness);


        mgr.RegisterHandler(SysUtil.StringToHash("CheckPhoneMsg"), HandleCheckPhoneMsg);
        mgr.RegisterHandler(SysUtil.StringToHash("StartRunShopMsg"), HandleStartRunShopMsg);
        mgr.RegisterHandler(SysUtil.StringToHash("BtnChaptersMsg"), HandleShopMsg);
        mgr.RegisterHandler(SysUtil.StringToHash("BtnCitysMsg"), HandleCitysMsg);
        
        mgr.RegisterHandler(SysUtil.StringToHash("NextMonthMsg"), HandleNextMonthMsgMsg);

        mgr.RegisterHandler(SysUtil.StringToHash("PlayerRoleDetailMsg"), HandlePlayerRoleDetailMsg);
        mgr.RegisterHandler(SysUtil.StringToHash("CheckBagMsg"), HandleCheckBagMsg);
        mgr.RegisterHandler(SysUtil.StringToHash("ReviewCompanyMsg"), HandleReviewCompanyMsg);
        mgr.RegisterHandler(SysUtil.StringToHash("BtnInstanceEntranceMsg"), HandleBtnInstanceEntranceMsg);

        mgr.RegisterHandler(SysUtil.StringToHash("ShowPediaMsg"), HandleShowPediaMsg);

        mgr.RegisterHandler(SysUtil.StringToHash("SelectWishMsg"), HandleSelectWishMsg);
        mgr.RegisterHandler(SysUtil.StringToHash("ClickWishItemMsg"), HandleClickWishItemMsg);
        mgr.RegisterHandler(SysUtil.StringToHash("BtnShowCurrentWishesMsg"), HandleBtnShowCurrentWishesMsg);
        mgr.RegisterHandler(SysUtil.StringToHash("ClickCurWishMsg"), HandleClickCurWishMsg);

    
        mgr.RegisterHandler(SysUtil.StringToHash("OpenDebugToolMsg"), HandleOpenDebugToolMsg);
    
    }

    /// <summary>
    /// Unbinds handlers using the same hashed names, after the base class has unbound its own.
    /// </summary>
    internal override void UnRegisterHandlers(GUIMsgMgr mgr)
    {
        base.UnRegisterHandlers(mgr);
        mgr.UnRegisterHandler(SysUtil.StringToHash("BtnSingleAttackMsg"), BtnChallegeMsg);
        mgr.UnRegisterHandler(SysUtil.StringToHash("BtnShowBoxesMsg"), ShowBoxes);
        mgr.UnRegisterHandler(SysUtil.StringToHash("BtnChangeHardnessMsg"), ChangeHardness);
        mgr.UnRegisterHandler(SysUtil.StringToHash("BtnConfirmHardnessMsg"), ConfirmHardness);

        mgr.UnRegisterHandler(SysUtil.StringToHash("CheckPhoneMsg"), HandleCheckPhoneMsg);
        mgr.UnRegisterHandler(SysUtil.StringToHash("StartRunShopMsg"), HandleStartRunShopMsg);
        mgr.UnRegisterHandler(SysUtil.StringToHash("BtnChaptersMsg"), HandleShopMsg);
        mgr.UnRegisterHandler(SysUtil.StringToHash("BtnCitysMsg"), HandleCitysMsg);
        
        mgr.UnRegisterHandler(SysUtil.StringToHash("NextMonthMsg"), HandleNextMonthMsgMsg);

        mgr.UnRegisterHandler(SysUtil.StringToHash("PlayerRoleDetailMsg"), HandlePlayerRoleDetailMsg);
        mgr.UnRegisterHandler(SysUtil.StringToHash("CheckBagMsg"), HandleCheckBagMsg);
        mgr.UnRegisterHandler(SysUtil.StringToHash("ReviewCompanyMsg"), HandleReviewCompanyMsg);
        mgr.UnRegisterHandler(SysUtil.StringToHash("BtnInstanceEntranceMsg"), HandleBtnInstanceEntranceMsg);

        mgr.UnRegisterHandler(SysUtil.StringToHash("OpenDebugToolMsg"), HandleOpenDebugToolMsg);

        mgr.UnRegisterHandler(SysUtil.StringToHash("ShowPediaMsg"), HandleShowPediaMsg);

        mgr.UnRegisterHandler(SysUtil.StringToHash("SelectWishMsg"), HandleSelectWishMsg);
        mgr.UnRegisterHandler(SysUtil.StringToHash("ClickWishItemMsg"), HandleClickWishItemMsg);
        mgr.UnRegisterHandler(SysUtil.StringToHash("BtnShowCurrentWishesMsg"), HandleBtnShowCurrentWishesMsg);
        mgr.UnRegisterHandler(SysUtil.StringToHash("ClickCurWishMsg"), HandleClickCurWishMsg);
    }

    public void UpdateMainUIValue()
    {
        if (root != null && root.activeSelf == true)
        {
           
        }
    }

    /// <summary>
    /// Has no IsActive guard, so the debug tool can open while this frame is hidden. It is
    /// activated only if it is not already active.
    /// </summary>
    void HandleOpenDebugToolMsg(GUIMsg msg)
    {
        if (App.Game.GUIFrameMgr.IsActive(GUIFrameID.DebugTool) == false)
        {
            App.Game.GUIFrameMgr.Active(GUIFrameID.DebugTool);
        }
    }

    private void HandleShowPediaMsg(GUIMsg msg)
    {
        if (IsActive == false)
        {
            return;
        }

        App.Game.GUIFrameMgr.DeActive(GUIFrameID.MainUIFrame, false);
        App.Game.GUIFrameMgr.Active(GUIFrameID.PediaFrame);
    }

    private void HandlePlayerRoleDetailMsg(GUIMsg msg)
    {
        if (IsActive == false)
        {
            return;
        }

        App.Game.GUIFrameMgr.DeActive(GUIFrameID.MainUIFrame, false);
        App.Game.GUIFrameMgr.Active(GUIFrameID.PlayerCharacterFrame);
    }

    /// <summary>
    /// The shop shown is the player company's shop that has the current shop's id. It is put into
    /// ReviewCompanyFrame's static field before that frame is activated.
    /// </summary>
    private void HandleReviewCompanyMsg(GUIMsg msg)
    {
        if (IsActive == false)
        {
            return;
        }

        BuildState state = App.Game.GameStateMgr.ActiveState as BuildState;
        ReviewCompanyFrame.currentShop = state.PlayerCompany.FindShop(state.currentShop.id);
        App.Game.GUIFrameMgr.DeActive(GUIFrameID.MainUIFrame, false);
        App.Game.GUIFrameMgr.Active(GUIFrameID.ReviewCompanyFrame);
    }

    private void HandleBtnInstanceEntranceMsg(GUIMsg msg)
    {
        if (IsActive == false)
        {
            return;
        }

        App.Game.GUIFrameMgr.DeActive(GUIFrameID.MainUIFrame, false);
        App.Game.GUIFrameMgr.Active(GUIFrameID.InstanceEntranceFrame);
    }

    /// <summary>
    /// Opens the hardness frame on top, without closing this frame. ConfirmHardness closes it and
    /// asks the wrapper to run RefreshPage.
    /// </summary>
    void ChangeHardness(GUIMsg msg)
    {
        if (IsActive == false)
        {
            return;
        }

        App.Game.GUIFrameMgr.Active(GUIFrameID.ChangeHardnessFrame);
    }

    void ConfirmHardness(GUIMsg msg)
    {
        if (IsActive == false)
        {
            return;
        }

        App.Game.GUIFrameMgr.DeActive(GUIFrameID.ChangeHardnessFrame, false);
        CallWapperFunction("RefreshPage");
    }

    void ShowBoxes(GUIMsg msg)
    {
        if (IsActive == false)
        {
            return;
        }

        CallWapperFunction("ShowBoxes");
    }

    /// <summary>
    /// The guide is advanced only in year 1, month 1. Later months open InstanceDetail without
    /// touching the guide.
    /// </summary>
    void HandleStartRunShopMsg(GUIMsg msg)
    {
        if (IsActive == false)
        {
            return;
        }

        if (App.Game.NewbieGuideMgr.IsDoingGuide && App.Game.World.Year == 1 && App.Game.World.Month == 1)
            App.Game.NewbieGuideMgr.NextStep();

        App.Game.GUIFrameMgr.DeActive(GUIFrameID.MainUIFrame, false);
        App.Game.GUIFrameMgr.Active(GUIFrameID.InstanceDetail);
    }

    void HandleCheckBagMsg(GUIMsg msg)
    {
        if (IsActive == false)
        {
            return;
        }

        App.Game.GUIFrameMgr.DeActive(GUIFrameID.MainUIFrame, false);

        // Clears any owner left from an earlier use of the shared BagFrame instance before it
        // opens.
        BagFrame.instance.bagOwner = null;
        App.Game.GUIFrameMgr.Active(GUIFrameID.BagFrame);
    }

    /// <summary>
    /// Refused while stamina is left: stamina 1 gives only the toast, while stamina 0 ends the
    /// month. Setting bMonthReportPlayed before opening the report stops OnActivated from opening
    /// the same report a second time when this frame comes back.
    /// </summary>
    void HandleNextMonthMsgMsg(GUIMsg msg)
    {
        if (IsActive == false)
        {
            return;
        }

        DataSysUser ds = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
        if (ds.viewUser.stemina > 0)
        {
            UIUtil.ShowToast("还有行动力没用完呢");
            return;
        }

        App.Game.World.MonthElipse();
        App.Game.World.bMonthReportPlayed = true;
        App.Game.GUIFrameMgr.Active(GUIFrameID.MonthReportFrame);
        App.Game.GUIFrameMgr.DeActive(GUIFrameID.MainUIFrame, false);
    }

    /// <summary>
    /// Forwards to the wrapper's ShowButtons, which hides or shows the player image, buttons,
    /// labels and wish groups together.
    /// </summary>
    public void ShowButtons(bool bShow)
    {
        CallWapperFunction("ShowButtons", bShow);
    }

    /// <summary>
    /// Precondition: wishIndexCheckingDetail, set by HandleClickWishItemMsg, must be a valid index
    /// into wishes2Choose. Once the wish is added, the offered list is cleared and the wrapper's
    /// OnAddWish hides the wish groups.
    /// </summary>
    private void HandleSelectWishMsg(GUIMsg msg)
    {
        if (IsActive == false)
        {
            return;
        }

        RoleWishConfig wish = wishes2Choose[wishIndexCheckingDetail];
       
        DataSysUser ds = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
        ds.AddRoleWish(wish);
    
        wishes2Choose.Clear();

        CallWapperFunction("OnAddWish");
        
    }

    /// <summary>
    /// Index of the wish whose detail is being viewed. It points into wishes2Choose when
    /// bWishDetailNewOrCurrent is true and into the user's current wishes when it is false. Both
    /// fields are set just before RoleWishDetail is activated.
    /// </summary>
    public int wishIndexCheckingDetail;
    public bool bWishDetailNewOrCurrent;
    private void HandleClickWishItemMsg(GUIMsg msg)
    {
        if (IsActive == false)
        {
            return;
        }

        // The _int value is the index the wrapper wrote into the item's QuickIntMsgItem.msgData
        // when it built the offered list.
        QuickParamMsg p = msg as QuickParamMsg;


        wishIndexCheckingDetail = p._int;
        this.bWishDetailNewOrCurrent = true;

        App.Game.GUIFrameMgr.Active(GUIFrameID.RoleWishDetail);
    }

    private void HandleClickCurWishMsg(GUIMsg msg)
    {
        if (IsActive == false)
        {
            return;
        }

        // Here the index comes from the current-wish list, where each item's msgData is its
        // position in the user's wishes.
        QuickParamMsg p = msg as QuickParamMsg;


        wishIndexCheckingDetail = p._int;
        this.bWishDetailNewOrCurrent = false;

        App.Game.GUIFrameMgr.Active(GUIFrameID.RoleWishDetail);

        Logger.Log("ClickCurWish " + p._int);
    }

    /// <summary>
    /// Opens or closes the current-wish panel; the wrapper's method toggles it.
    /// </summary>
    private void HandleBtnShowCurrentWishesMsg(GUIMsg msg)
    {
		if(IsActive == false)
		{
			return;
		}

        this.CallWapperFunction("ShowCurrentWishList");
        
        
    }

    public void HideCurrentWishList()
    {
        CallWapperFunction("HideCurrentWishList");
    }

    /// <summary>
    /// Called by the wrapper's CheckNewDay. It records the day first, so later checks on the same
    /// day do nothing. Expired wishes are removed before counting. With fewer than 3 wishes, a new
    /// offer is generated: a non-empty offer resets daysSinceLatestNewWish to 0 and is shown, while
    /// an empty or null offer raises the counter, say from 3 to 4.
    /// </summary>
    public void OnNewDay()
    {
        currentDay = App.Game.World.day;
        DataSysUser data = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
        data.CheckWishExpire();
        
        if (data.viewUser.wishes.Count < 3)
        {
            if (wishes2Choose != null)
                wishes2Choose.Clear();
            wishes2Choose = data.GenerateWishes2Choose();
            if (wishes2Choose != null && wishes2Choose.Count > 0)
            {
                data.viewUser.daysSinceLatestNewWish = 0;
                this.CallWapperFunction("ShowWishes2Choose");
            }
            else//有位置没有地愿望可选
            {
                data.viewUser.daysSinceLatestNewWish++;
            }
        }

        Logger.Log("daysSinceLatestNewWish: " + data.viewUser.daysSinceLatestNewWish);
    }
   

    public static bool haveNewItemInBag = false;


    // Main UI Window
    public static MainUIFrame Instance = null;

    /// <summary>
    /// Set true by the constructor and NormalState; nothing in this class sets it false.
    /// </summary>
    public bool UIExpand = true;


    /// <summary>
    /// Starts at 0, so the first CheckNewDay after construction counts as a new day unless the
    /// world's day is 0.
    /// </summary>
    public int currentDay;


    /// <summary>
    /// Wishes currently offered. The list is replaced on each new day and cleared after a
    /// selection, and the wrapper builds one item per entry.
    /// </summary>
    public List<RoleWishConfig> wishes2Choose = new List<RoleWishConfig>();

}
