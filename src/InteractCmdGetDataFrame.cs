/*
 * Runs the data-picking step of an interaction command. While active, it records the value of each
 * BagClickItemMsg in cmdData and asks the wrapper to update its selection text. Confirming sends
 * that value in an InteractCmdGotDataMsg and closes; cancelling closes without sending. Both exits
 * reset cmdData to 0, so the next opening starts with no selection. The wrapper reads cmdId to
 * decide which choices to list.
 */
using UnityEngine;

// 与角色交互时要求选择相关数据的界面
public class InteractCmdGetDataFrame : GUIFrame
{
    public static InteractCmdGetDataFrame instance;

    public int cmdId;       // 正在执行者交互指令类型
    public int cmdData;     // 指令的数据，当需要获取玩家选中的物品、技能等等

    public InteractCmdGetDataFrame(int id) : base(id) 
    {
        // Only the first constructed frame becomes instance.
        if (instance == null)
            instance = this;
        needBlurScene = false;
        haveShowAnimation = false;
    }

    internal override void RegisterHandlers(GUIMsgMgr mgr)
    {
        base.RegisterHandlers(mgr);
        mgr.RegisterHandler(SysUtil.StringToHash("CloseInteractCmdGetDataMsg"), HandleCloseInteractCmdGetDataMsg);
        mgr.RegisterHandler(SysUtil.StringToHash("DoInteractCmdGetDataMsg"), HandleDoInteractCmdGetDataMsg);
        mgr.RegisterHandler(SysUtil.StringToHash("BagClickItemMsg"), HandleSelectItemMsg);
    }

    internal override void UnRegisterHandlers(GUIMsgMgr mgr)
    {
        base.UnRegisterHandlers(mgr);
        mgr.UnRegisterHandler(SysUtil.StringToHash("CloseInteractCmdGetDataMsg"), HandleCloseInteractCmdGetDataMsg);
        mgr.UnRegisterHandler(SysUtil.StringToHash("DoInteractCmdGetDataMsg"), HandleDoInteractCmdGetDataMsg);
        mgr.UnRegisterHandler(SysUtil.StringToHash("BagClickItemMsg"), HandleSelectItemMsg);
    }

    private void HandleCloseInteractCmdGetDataMsg(GUIMsg msg)
    {
        if (!IsActive)
            return;

        cmdData = 0;
        App.Game.GUIFrameMgr.DeActive(GUIFrameID.InteractCmdGetDataFrame);
    }

    private void HandleSelectItemMsg(GUIMsg msg)
    {
        if (!IsActive)
            return;

        QuickParamMsg paramMsg = msg as QuickParamMsg;
        cmdData = paramMsg._int;
        // Each click replaces the earlier choice, so only the latest value is sent on confirm.
        CallWapperFunction("UpdateSelectedObj");
    }

    private void HandleDoInteractCmdGetDataMsg(GUIMsg msg)
    {
        if (!IsActive)
            return;

        // Sends the chosen value as InteractCmdGotDataMsg, then closes; with nothing chosen,
        // cmdData holds its initial value.
        QuickParamMsg paramMsg = new QuickParamMsg("InteractCmdGotDataMsg");
        paramMsg._int = cmdData;
        // The message is sent before cmdData is reset, so it carries the chosen value.
        App.Game.GUIFrameMgr.GUIMsgMgr.SendMsg(paramMsg);
        cmdData = 0;
        App.Game.GUIFrameMgr.DeActive(GUIFrameID.InteractCmdGetDataFrame);
    }
}
