/*
 * Encyclopedia frame shown with the resource bar. The close-button message deactivates it and
 * brings the main UI frame back.
 */
using UnityEngine;

public class PediaFrame : GUIFrame
{
    public static PediaFrame Instance = null;

    public PediaFrame(int id) : base(id)
    {
        Instance = this;
        needBlurScene = false;
        haveShowAnimation = false;
        needResBarType = ENeedResBarType.eNeed;
    }

    internal override void RegisterHandlers(GUIMsgMgr mgr)
    {
        base.RegisterHandlers(mgr);

        mgr.RegisterHandler(SysUtil.StringToHash("BtnClosePediaMsg"), HandleBtnCloseMsg);
    }

    internal override void UnRegisterHandlers(GUIMsgMgr mgr)
    {
        base.UnRegisterHandlers(mgr);

        mgr.UnRegisterHandler(SysUtil.StringToHash("BtnClosePediaMsg"), HandleBtnCloseMsg);
    }

    private void HandleBtnCloseMsg(GUIMsg msg)
    {
        if (!IsActive)
            return;

        App.Game.GUIFrameMgr.DeActive(GUIFrameID.PediaFrame);
        App.Game.GUIFrameMgr.Active(GUIFrameID.MainUIFrame);
    }
}
