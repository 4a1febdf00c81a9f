/*
 * Non-modal frame that lists an NPC's log. Each activation has its wrapper rebuild the rows, and
 * the close-button message deactivates the frame.
 */
using UnityEngine;

public class NPCLogFrame : GUIFrame
{
    public NPCLogFrame(int id):base(id)
    {
        needBlurScene = false;
        haveShowAnimation = false;
        isModal = false;
    }

    public override void Active()
    {
        base.Active();

        // RefreshUI rebuilds the rows from the log each time the frame activates.
        CallWapperFunction("RefreshUI");
    }

    internal override void RegisterHandlers(GUIMsgMgr mgr)
    {
        base.RegisterHandlers(mgr);

        mgr.RegisterHandler(SysUtil.StringToHash("BtnCloseNPCLogMsg"), HandleBtnCloseMsg);
    }

    internal override void UnRegisterHandlers(GUIMsgMgr mgr)
    {
        base.UnRegisterHandlers(mgr);

        mgr.UnRegisterHandler(SysUtil.StringToHash("BtnCloseNPCLogMsg"), HandleBtnCloseMsg);
    }

    private void HandleBtnCloseMsg(GUIMsg msg)
    {
        if (!IsActive)
            return;

        App.Game.GUIFrameMgr.DeActive(GUIFrameID.NPCLogFrame);
    }
}
