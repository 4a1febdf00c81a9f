/*
 * Drives the chapter and instance selection screen. Button messages update the selected chapter,
 * instance and instance config, then pass the choice by name through CallWapperFunction so the
 * wrapper can redraw. The static Instance exposes the selection to other UI, such as the kitchen
 * panel, which reads SelectedInstanceConfig. Starting an instance spends one stamina, records the
 * instance for the battle state, closes this frame, darkens the screen and switches to battle one
 * second later. Closing clears the selected config and returns to the entrance frame.
 */
using UnityEngine;

public class InstancesBrowserFrame : GUIFrame {
    public static InstancesBrowserFrame Instance;

    /// <summary>
    /// Stays 0 until a chapter is chosen.
    /// </summary>
    private int currentSelectedChapterID = 0;
    private int currentSelectedInstanceID;
    private InstanceConfig currentSelectedInstanceConfig;

    public InstancesBrowserFrame(int id) : base(id) {
        // Only the first constructed frame becomes Instance; later constructions leave it
        // unchanged.
        if(Instance == null)
        {
            Instance = this;
        }
        needBlurScene = false;
        haveShowAnimation = false;
        needResBarType = ENeedResBarType.eNeed;
    }

    public override void Active()
    {
        base.Active();
    }

    // 选择章节
    private void HandleBtnSelectChapterMsg(GUIMsg msg) {
        if( !IsActive ) return;
        int chapterId = (msg as QuickParamMsg)._int;
        currentSelectedChapterID = chapterId;
        // The string matches the wrapper's OnChapterSelected, which highlights the chapter and
        // rebuilds the instance list.
        CallWapperFunction("OnChapterSelected", chapterId);
    }

    // 选择副本
    private void HandleBtnSelectInstanceMsg(GUIMsg msg) {
        if( !IsActive ) return;
        int instanceId = (msg as QuickParamMsg)._int;
        currentSelectedInstanceID = instanceId;
        currentSelectedInstanceConfig = App.Game.GDHolder.GetInstanceConfig(instanceId);

        // When the lookup fails, the new ID is already stored, the config field is null, and the
        // wrapper is not called.
        if (currentSelectedInstanceConfig == null) {
            Logger.LogError("Error! cannot find config of instance "+instanceId);
            return;
        }

        // The config is initialized with the player's shop named by its viewShopID before the
        // wrapper redraws from it.
        PBViewShop targetShop = (App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser).GetShop(currentSelectedInstanceConfig.viewShopID);
        currentSelectedInstanceConfig.Initialize(targetShop);

        CallWapperFunction("OnInstanceSelected", instanceId);
    }

    // 开始副本
    private void HandleBtnStartInstanceMsg(GUIMsg msg) {
        if( !IsActive ) return;

        // Everything hinges on CostStemina(1): when it returns false nothing changes and the frame
        // stays open.
        if ((App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser).CostStemina(1))
        {
            BattleState.currentBattleType = BattleState.BattleType.BattleType_Challenge;
            BattleState.challengeInstanceID = currentSelectedInstanceID;
            App.Game.GUIFrameMgr.DeActive(GUIFrameID.InstanceBrowserFrame);
            UIUtil.DarkScreenByScreenAnim();
            // The battle switch runs from a one-second timer started after the darkening begins,
            // not inside this handler.
            App.TimeClock.SetTimer(1f, SwithToBattleAfterTime);
        }
    }
    private void SwithToBattleAfterTime()
    {
        BuildState.SwitchToBattleState();
    }

    // 关闭选择副本界面
    private void HandleBtnCloseChaptersMsg(GUIMsg msg) {
        if( !IsActive ) return;
        App.Game.GUIFrameMgr.DeActive(GUIFrameID.InstanceBrowserFrame);
        App.Game.GUIFrameMgr.Active(GUIFrameID.InstanceEntranceFrame);
        // After this, anything reading SelectedInstanceConfig gets null until another instance is
        // chosen.
        currentSelectedInstanceConfig = null;
    }

    private void HandleViewKitchenMsg(GUIMsg msg)
    {
        if (!IsActive) return;
        // Opens the kitchen panel while this frame stays active, so the panel can read this
        // frame's selected config.
        App.Game.GUIFrameMgr.Active(GUIFrameID.InstanceKitchenFrame);
    }

    internal override void RegisterHandlers(GUIMsgMgr mgr) {
        base.RegisterHandlers(mgr);

        mgr.RegisterHandler(SysUtil.StringToHash("BtnSelectChapterMsg"), HandleBtnSelectChapterMsg);
        mgr.RegisterHandler(SysUtil.StringToHash("BtnSelectInstanceMsg"), HandleBtnSelectInstanceMsg);

        mgr.RegisterHandler(SysUtil.StringToHash("BtnStartInstanceMsg"), HandleBtnStartInstanceMsg);

        mgr.RegisterHandler(SysUtil.StringToHash("BtnViewInstanceKitchenMsg"), HandleViewKitchenMsg);


        mgr.RegisterHandler(SysUtil.StringToHash("BtnCloseChaptersMsg"), HandleBtnCloseChaptersMsg);
    }

    internal override void UnRegisterHandlers(GUIMsgMgr mgr) {
        base.UnRegisterHandlers(mgr);

        mgr.UnRegisterHandler(SysUtil.StringToHash("BtnSelectChapterMsg"), HandleBtnSelectChapterMsg);
        mgr.UnRegisterHandler(SysUtil.StringToHash("BtnSelectInstanceMsg"), HandleBtnSelectInstanceMsg);

        mgr.UnRegisterHandler(SysUtil.StringToHash("BtnStartInstanceMsg"), HandleBtnStartInstanceMsg);
        mgr.UnRegisterHandler(SysUtil.StringToHash("BtnViewInstanceKitchenMsg"), HandleViewKitchenMsg);
        mgr.UnRegisterHandler(SysUtil.StringToHash("BtnCloseChaptersMsg"), HandleBtnCloseChaptersMsg);

    }

    // 当前选择的章节ID
    public int SelectedChapterID { get { return currentSelectedChapterID; } } 
    // 当前选择的副本ID
    public int SelectedInstanceID { get { return currentSelectedInstanceID; } }

    public InstanceConfig SelectedInstanceConfig { get { return currentSelectedInstanceConfig; } }

}
