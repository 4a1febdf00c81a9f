/// <summary>
/// A non-modal frame for a shop's daily business instance; the constructor stores the frame in the
/// static instance so the wrapper can read instanceCfg. Active hides the main UI buttons and loads
/// the saved instance for the save slot, current shop and date string, or creates a daily one if
/// none is saved. It then adds a zero-star history entry for that date if the shop has none, and
/// DeActive shows the buttons again. The start handler spends 1 stamina; if that succeeds it sets
/// the battle type and shop, closes the frame, darkens the screen and switches to battle after 1
/// second. During the first-month newbie guide, opening and starting the frame both advance the
/// guide.
/// </summary>
public class InstanceDetailFrame : GUIFrame
{
    public static InstanceDetailFrame instance;
    public InstanceConfig instanceCfg;
    public InstanceDetailFrame(int id)
        : base(id)
    {
        instance = this;
        this.needBlurScene = false;
        this.haveShowAnimation = true;
        this.isModal = false;

        this.bFadeBeforeActive = false;
    }

    public override void Active()
    {
        base.Active();


        if (App.Game.GUIFrameMgr.IsActive(GUIFrameID.MainUIFrame))
        {
            MainUIFrame.Instance.ShowButtons(false);
        }

        BuildState bs = App.Game.GameStateMgr.ActiveState as BuildState;

        DataSysUser ds_user = (DataSysUser)(App.Game.DataMgr.GetDataSys(DataSysID.User));


        instanceCfg = SaveLoadMgr.LoadShopInstance(App.Game.currentSaveSlotId, bs.currentShop.id, App.Game.World.GetDateTimeString());
        if (instanceCfg == null)
        {
            instanceCfg = InstanceConfig.CreateDailyInstance(bs.currentShop, false);
        }
        else
        {
            instanceCfg.ModifyDailyInstance(bs.currentShop);
        }

        CheckInstanceStatus();
    }

    public override void DeActive()
    {
        base.DeActive();
        if (App.Game.GUIFrameMgr.IsActive(GUIFrameID.MainUIFrame))
        {
            MainUIFrame.Instance.ShowButtons(true);
        }
    }

    internal override void RegisterHandlers(GUIMsgMgr mgr)
    {
        base.RegisterHandlers(mgr);
        mgr.RegisterHandler(SysUtil.StringToHash("BtnCloseInstanceMsg"), HandleBtnCloseMsg);
        mgr.RegisterHandler(SysUtil.StringToHash("BtnStartInstanceMsg"), HandleBtnStartMsg);
        mgr.RegisterHandler(SysUtil.StringToHash("BtnShowMenuMsg"), HandleBtnShowMenuMsg);
        mgr.RegisterHandler(SysUtil.StringToHash("BtnShowKitchenMsg"), HandleBtnShowKitchenMsg);
        mgr.RegisterHandler(SysUtil.StringToHash("BtnShowShoppingMsg"), HandleBtnShowShoppingMsg);
        mgr.RegisterHandler(SysUtil.StringToHash("ShowNPCDetailMsg"), HandleBtnShowNPCDetailMsg);
        mgr.RegisterHandler(SysUtil.StringToHash("CheckKitchenMsg"), HandleCheckKitchenMsg);
        mgr.RegisterHandler(SysUtil.StringToHash("RefreshStorageMsg"), HandleRefreshStorageMsg);
    }

   
    internal override void UnRegisterHandlers(GUIMsgMgr mgr)
    {
        base.UnRegisterHandlers(mgr);
        mgr.UnRegisterHandler(SysUtil.StringToHash("BtnCloseInstanceMsg"), HandleBtnCloseMsg);
        mgr.UnRegisterHandler(SysUtil.StringToHash("BtnStartInstanceMsg"), HandleBtnStartMsg);
        mgr.UnRegisterHandler(SysUtil.StringToHash("BtnShowMenuMsg"), HandleBtnShowMenuMsg);
        mgr.UnRegisterHandler(SysUtil.StringToHash("BtnShowKitchenMsg"), HandleBtnShowKitchenMsg);
        mgr.UnRegisterHandler(SysUtil.StringToHash("BtnShowShoppingMsg"), HandleBtnShowShoppingMsg);
        mgr.UnRegisterHandler(SysUtil.StringToHash("ShowNPCDetailMsg"), HandleBtnShowNPCDetailMsg);
        mgr.UnRegisterHandler(SysUtil.StringToHash("CheckKitchenMsg"), HandleCheckKitchenMsg);
        mgr.UnRegisterHandler(SysUtil.StringToHash("RefreshStorageMsg"), HandleRefreshStorageMsg);
    }

    void HandleBtnShowMenuMsg(GUIMsg msg)
    {
        if (IsActive == false)
            return;
    }

    void HandleRefreshStorageMsg(GUIMsg msg)
    {
        if (IsActive == false)
            return;
        CallWapperFunction("InitLowStorage");
    }

    void HandleCheckKitchenMsg(GUIMsg msg)
    {
        if (IsActive == false)
            return;

        ShopBrowserFrame.Instance.startPageIndex = 2;
        App.Game.GUIFrameMgr.Active(GUIFrameID.ShopBrowserFrame);
    }

    void HandleBtnShowNPCDetailMsg(GUIMsg msg)
    {
        if (IsActive == false)
            return;

        int npcID= (msg as QuickParamMsg)._int;
        CityBlockNPCDetailFrame.info = App.Game.World.GetCharacterByID(npcID);
        App.Game.GUIFrameMgr.Active(GUIFrameID.CityBlockNPCDetailFrame);
    }

    void HandleBtnShowKitchenMsg(GUIMsg msg)
    {
        if (IsActive == false)
            return;
    }

    void HandleBtnShowShoppingMsg(GUIMsg msg)
    {
        if (IsActive == false)
            return;
    }

    void HandleBtnCloseMsg(GUIMsg msg)
    {
        if (IsActive == false) return;
        App.Game.GUIFrameMgr.DeActive(GUIFrameID.InstanceDetail);
        App.Game.GUIFrameMgr.Active(GUIFrameID.MainUIFrame);
    }

    void HandleBtnStartMsg(GUIMsg msg)
    {
        if (IsActive == false) return;

        if (App.Game.NewbieGuideMgr.IsDoingGuide && App.Game.World.Year == 1 && App.Game.World.Month == 1)
        {
            App.Game.NewbieGuideMgr.NextStep();
        }

        BuildState bs = App.Game.GameStateMgr.ActiveState as BuildState;

        DataSysUser ds_user = (DataSysUser)(App.Game.DataMgr.GetDataSys(DataSysID.User));

        if (ds_user.CostStemina(1))
        {
            BattleState.currentBattleType = BattleState.BattleType.BattleType_Daily;
            BattleState.currentShop = bs.currentShop;
            App.Game.GUIFrameMgr.DeActive(GUIFrameID.InstanceDetail);
            UIUtil.DarkScreenByScreenAnim();
            App.TimeClock.SetTimer(1f, SwithToBattleAfterTime);
        }
    }

    void SwithToBattleAfterTime()
    {
        BuildState.SwitchToBattleState();
    }

    void CheckInstanceStatus()
    {
        BuildState bs = App.Game.GameStateMgr.ActiveState as BuildState;
        string instanceName = App.Game.World.GetDateTimeString();

        bool bfound = false;

        foreach (var his in bs.currentShop.instanceHistory)
        {
            if (his.instanceName == instanceName)
            {
                bfound = true;
                break;
            }
        }

        if (bfound == false)
        {
            ShopInstanceStatus newone = new ShopInstanceStatus();
            newone.instanceName = instanceName;
            newone.stars = 0;
            bs.currentShop.instanceHistory.Add(newone);
        }
    }


    public override void OnActivated()
    {
        base.OnActivated();

        if (App.Game.NewbieGuideMgr.IsDoingGuide && App.Game.World.Year == 1 && App.Game.World.Month == 1)
        {
            CallWapperFunction("PendingDoNextNBStep");
            return;
        }
    }
}
