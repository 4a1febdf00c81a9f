/*
 * A debug panel frame that maps GUI messages, registered under hashed names, to wrapper methods
 * called by name, and closes itself through the frame manager. The handlers ignore the message
 * contents; each forwards to one wrapper method for money, skills, customer wait durations,
 * daily-mode time or one of two WE settings. Registration and removal are kept in matching pairs.
 */
using Sandbox;
using UnityEngine;

public class DebugToolFrame : GUIFrame
{
    /// <summary>
    /// Set by the constructor, so it refers to the most recently constructed frame.
    /// </summary>
    public static DebugToolFrame Instance;
    public DebugToolFrame(int id)
        : base(id)
    {
        Instance = this;
        // This frame uses no scene blur, no show animation and no resource bar.
        needBlurScene = false;
        haveShowAnimation = false;
        needResBarType = ENeedResBarType.eNotNeed;
    }
    /// <summary>
    /// Each message name is hashed with SysUtil.StringToHash; every name and handler pair added
    /// here has a matching removal in UnRegisterHandlers.
    /// </summary>
    override internal void RegisterHandlers(GUIMsgMgr mgr)
    {
        base.RegisterHandlers(mgr);
        mgr.RegisterHandler(SysUtil.StringToHash("CloseDebugToolMsg"), HandleCloseMsg);
        mgr.RegisterHandler(SysUtil.StringToHash("DebugChangeMoneyMsg"), HandleChangeMoneyMsg);
        mgr.RegisterHandler(SysUtil.StringToHash("DebugAddSkillMsg"), HandleAddSkillMsg);
        mgr.RegisterHandler(SysUtil.StringToHash("DebugChangeCustomerBasicWaitDurationMsg"), HandleCustomerBasicWaitDuration);
        mgr.RegisterHandler(SysUtil.StringToHash("DebugChangeTotalTimeForDailyModeMsg"), HandleTotalTimeForDailyMode);
        mgr.RegisterHandler(SysUtil.StringToHash("DebugChangeCustomerBasicWaitDurationInQueueMsg"), HandleCustomerBasicWaitDurationInQueue);

        mgr.RegisterHandler(SysUtil.StringToHash("DebugChangeWEAdditionalFlowMsg"), HandleChangeWEAdditionalFlow);
        mgr.RegisterHandler(SysUtil.StringToHash("DebugChangeWECustomeSpecialBehaviorMsg"), HandleChangeWECustomeSpecialBehavior);



    }
    override internal void UnRegisterHandlers(GUIMsgMgr mgr)
    {
        base.UnRegisterHandlers(mgr);
        mgr.UnRegisterHandler(SysUtil.StringToHash("CloseDebugToolMsg"), HandleCloseMsg);
        mgr.UnRegisterHandler(SysUtil.StringToHash("DebugChangeMoneyMsg"), HandleChangeMoneyMsg);
        mgr.UnRegisterHandler(SysUtil.StringToHash("DebugAddSkillMsg"), HandleAddSkillMsg);
        mgr.UnRegisterHandler(SysUtil.StringToHash("DebugChangeCustomerBasicWaitDurationMsg"), HandleCustomerBasicWaitDuration);
        mgr.UnRegisterHandler(SysUtil.StringToHash("DebugChangeTotalTimeForDailyModeMsg"), HandleTotalTimeForDailyMode);
        mgr.UnRegisterHandler(SysUtil.StringToHash("DebugChangeCustomerBasicWaitDurationInQueueMsg"), HandleCustomerBasicWaitDurationInQueue);
        mgr.UnRegisterHandler(SysUtil.StringToHash("DebugChangeWEAdditionalFlowMsg"), HandleChangeWEAdditionalFlow);
        mgr.UnRegisterHandler(SysUtil.StringToHash("DebugChangeWECustomeSpecialBehaviorMsg"), HandleChangeWECustomeSpecialBehavior);
    }

    /// <summary>
    /// Closing goes through the frame manager with the DebugTool frame ID.
    /// </summary>
    void HandleCloseMsg(GUIMsg msg)
    {
        //窗体退出
        App.Game.GUIFrameMgr.DeActive(GUIFrameID.DebugTool);
    }
    /// <summary>
    /// This and the remaining handlers only call the wrapper method of the given name; the message
    /// itself is not read.
    /// </summary>
    void HandleChangeWEAdditionalFlow(GUIMsg msg)
    {
        CallWapperFunction("OnChangeWEAdditionalFlow");
    }
    void HandleChangeWECustomeSpecialBehavior(GUIMsg msg)
    {
        CallWapperFunction("OnChangeWECustomeSpecialBehavior");
    }

    void HandleAddSkillMsg(GUIMsg msg)
    {
        CallWapperFunction("OnInputAddSkill");
    }

    void HandleChangeMoneyMsg(GUIMsg msg)
    {
        CallWapperFunction("OnInputMoney");
    }


    void HandleCustomerBasicWaitDuration(GUIMsg msg)
    {
        CallWapperFunction("OnInputCustomerBasicWaitDuration");
    }
    void HandleTotalTimeForDailyMode(GUIMsg msg)
    {
        CallWapperFunction("OnInputTotalTimeForDailyMode");
    }
    void HandleCustomerBasicWaitDurationInQueue(GUIMsg msg)
    {
        CallWapperFunction("OnInputCustomerBasicWaitDurationInQueue");
    }
}
