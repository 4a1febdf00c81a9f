/*
 * Socializing frame for an NPC at a building. It registers seven message handlers and forwards
 * most of them, with the message's integer, to wrapper functions by name through
 * CallWapperFunction. The close handler returns to the city block frame. The NPC-detail handler
 * hands npcToInteractWith to CityBlockNPCDetailFrame. Every handler ignores messages while the
 * frame is inactive.
 */
using UnityEngine;
/// <summary>
/// 社交Frame
/// </summary>
public class DatingAtBuildingFrame : GUIFrame {

    /// <summary>
    /// Static, so it is shared by every instance. It must hold the NPC before a detail request is
    /// handled.
    /// </summary>
    public static Sandbox.Character npcToInteractWith;

    public static Sandbox.World.InteractCmd cmdWaitingData;

    /// <summary>
    /// No scene blur and no show animation; the frame fades before activating and shows a resource
    /// bar with a return button.
    /// </summary>
    public DatingAtBuildingFrame(int id):base(id)
    {
        needBlurScene = false;
        haveShowAnimation = false;
        bFadeBeforeActive = true;
        needResBarType = ENeedResBarType.eNeed;
        bResBarHasReturnBtn = true;
    }

    /// <summary>
    /// 注册消息
    /// </summary>
    /// <param name="mgr"></param>
    internal override void RegisterHandlers(GUIMsgMgr mgr)
    {
        base.RegisterHandlers(mgr);
        // Each message name is hashed with SysUtil.StringToHash to make its key.
        mgr.RegisterHandler(SysUtil.StringToHash("CloseUIMsg"), new GUIMsgMgr.GUIMsgHandler(HandleBtnCloseCityMapMsg));
        mgr.RegisterHandler(SysUtil.StringToHash("SpeedUpDialogMsg"), new GUIMsgMgr.GUIMsgHandler(HandleSpeedUpDialogMsg));
        mgr.RegisterHandler(SysUtil.StringToHash("DatingShowCmdMsg"), new GUIMsgMgr.GUIMsgHandler(HandleShowCmdMsg));
        mgr.RegisterHandler(SysUtil.StringToHash("DatingDoCmdMsg"), new GUIMsgMgr.GUIMsgHandler(HandleDoCmdMsg));
        mgr.RegisterHandler(SysUtil.StringToHash("DatingCheckNPCDetailMsg"), new GUIMsgMgr.GUIMsgHandler(HandleCheckNPCDetailMsg));
        mgr.RegisterHandler(SysUtil.StringToHash("InteractCmdGotDataMsg"), new GUIMsgMgr.GUIMsgHandler(HandleCmdGotDataMsg));
        mgr.RegisterHandler(SysUtil.StringToHash("ChatAnswerMsg"), new GUIMsgMgr.GUIMsgHandler(HandleChatAnswerMsg));
    }
    /// <summary>
    /// 注销消息
    /// </summary>
    /// <param name="mgr"></param>
    internal override void UnRegisterHandlers(GUIMsgMgr mgr)
    {
        base.UnRegisterHandlers(mgr);
        // Mirrors the registration list one for one, so a message added or removed in one list
        // must be changed in the other.
        mgr.UnRegisterHandler(SysUtil.StringToHash("CloseUIMsg"), new GUIMsgMgr.GUIMsgHandler(HandleBtnCloseCityMapMsg));
        mgr.UnRegisterHandler(SysUtil.StringToHash("SpeedUpDialogMsg"), new GUIMsgMgr.GUIMsgHandler(HandleSpeedUpDialogMsg));
        mgr.UnRegisterHandler(SysUtil.StringToHash("DatingShowCmdMsg"), new GUIMsgMgr.GUIMsgHandler(HandleShowCmdMsg));
        mgr.UnRegisterHandler(SysUtil.StringToHash("DatingDoCmdMsg"), new GUIMsgMgr.GUIMsgHandler(HandleDoCmdMsg));
        mgr.UnRegisterHandler(SysUtil.StringToHash("DatingCheckNPCDetailMsg"), new GUIMsgMgr.GUIMsgHandler(HandleCheckNPCDetailMsg));
        mgr.UnRegisterHandler(SysUtil.StringToHash("InteractCmdGotDataMsg"), new GUIMsgMgr.GUIMsgHandler(HandleCmdGotDataMsg));
        mgr.UnRegisterHandler(SysUtil.StringToHash("ChatAnswerMsg"), new GUIMsgMgr.GUIMsgHandler(HandleChatAnswerMsg));
    }
    
    /// <summary>
    /// 关闭界面
    /// </summary>
    /// <param name="msg"></param>
    void HandleBtnCloseCityMapMsg(GUIMsg msg)
    {
        // Messages that arrive while the frame is hidden are ignored.
        if (!IsActive) return;
        //关闭自己返回城市街区界面
        App.Game.GUIFrameMgr.DeActive(GUIFrameID.DatingAtBuildingFrame, false);
        // The building id is reset to -1 before CityBlockFrame is activated, then a map refresh
        // message is sent.
        CityBlockFrame.currentBuildingIdToShowDetail = -1;
        App.Game.GUIFrameMgr.Active(GUIFrameID.CityBlockFrame);
        QuickParamMsg refreshMsg = new QuickParamMsg("BtnRefreshMapTileMsg");
        App.Game.GUIFrameMgr.GUIMsgMgr.SendMsg(refreshMsg);
    }

    void HandleCmdGotDataMsg(GUIMsg msg)
    {
        if (!IsActive) return;
        // Expects a QuickParamMsg; its _int is passed on to the wrapper's DoCmdWithData.
        var qmsg = msg as QuickParamMsg;      

        CallWapperFunction("DoCmdWithData", qmsg._int);
    }

    void HandleSpeedUpDialogMsg(GUIMsg msg)
    {
        if (!IsActive) return;
        CallWapperFunction("SpeedUpDialog", null);        
    }

    void HandleShowCmdMsg(GUIMsg msg)
    {
        if (!IsActive) return;
        CallWapperFunction("ShowCmdList", null);
    }

    void HandleDoCmdMsg(GUIMsg msg)
    {
        if (!IsActive) return;
        var qmsg = msg as QuickParamMsg;
        CallWapperFunction("DoCmd", qmsg._int);
    }

    void HandleChatAnswerMsg(GUIMsg msg)
    {
        if (!IsActive) return;
        var qmsg = msg as QuickParamMsg;
        CallWapperFunction("DoChatAnswer", qmsg._int);
    }

    void HandleCheckNPCDetailMsg(GUIMsg msg)
    {
        if (!IsActive) return;
        // The detail frame reads the NPC from its static info field, so it is set before
        // activation.
        CityBlockNPCDetailFrame.info = npcToInteractWith;
        App.Game.GUIFrameMgr.Active(GUIFrameID.CityBlockNPCDetailFrame);
    }

}
