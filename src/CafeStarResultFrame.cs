/*
 * Hosts the cafe star result screen. While it is open the main UI's buttons are hidden, and they
 * are restored on close. The close message shuts the frame and, on day 4 with no guide running,
 * starts guide 52009. The speed-up message is forwarded to the wrapper's SpeedUpDialog.
 */
using UnityEngine;
using Sandbox;

public class CafeStarResultFrame : GUIFrame
{
    public static CafeStarResultFrame Instance;

    public CafeStarResultFrame(int id)
        : base(id)
    {
        needBlurScene = false;
        haveShowAnimation = false;
        needResBarType = ENeedResBarType.eNotNeed;
        // Each construction overwrites Instance, so it refers to the last frame built.
        Instance = this;
    }

    public override void Active()
    {
        base.Active();
        if (App.Game.GUIFrameMgr.IsActive(GUIFrameID.MainUIFrame))
        {
            MainUIFrame.Instance.ShowButtons(false);
        }
    }

    public override void DeActive()
    {
        base.DeActive();
        if (App.Game.GUIFrameMgr.IsActive(GUIFrameID.MainUIFrame))
        {
            MainUIFrame.Instance.ShowButtons(true);
        }
    }

    void HandlerBtnCloseMsg(GUIMsg msg)
    {
        if (!IsActive)
            return;

        App.Game.GUIFrameMgr.DeActive(GUIFrameID.CafeStarResultFrame);
        // ActiveIndex of -1 is taken as "no guide running", so guide 52009 cannot start over one
        // already in progress.
        if (App.Game.World.Day == 4 && App.Game.NewbieGuideMgr.ActiveIndex == -1)
        {
            App.Game.NewbieGuideMgr.ActiveGuides(52009);
        }
    }

    void HandleSpeedUpDialogMsg(GUIMsg msg)
    {
        if (!IsActive)
            return;

        // Each speed-up message advances the wrapper by one dialog line, or shows the results once
        // all lines are done.
        CallWapperFunction("SpeedUpDialog", null);
    }

    internal override void RegisterHandlers(GUIMsgMgr mgr)
    {
        base.RegisterHandlers(mgr);
        mgr.RegisterHandler(SysUtil.StringToHash("BtnCloseMsg"), new GUIMsgMgr.GUIMsgHandler(HandlerBtnCloseMsg));
        mgr.RegisterHandler(SysUtil.StringToHash("EvtSpeedUpDialogMsg"), new GUIMsgMgr.GUIMsgHandler(HandleSpeedUpDialogMsg));
    }

    internal override void UnRegisterHandlers(GUIMsgMgr mgr)
    {
        base.UnRegisterHandlers(mgr);
        mgr.UnRegisterHandler(SysUtil.StringToHash("BtnCloseMsg"), new GUIMsgMgr.GUIMsgHandler(HandlerBtnCloseMsg));
        mgr.UnRegisterHandler(SysUtil.StringToHash("EvtSpeedUpDialogMsg"), new GUIMsgMgr.GUIMsgHandler(HandleSpeedUpDialogMsg));
    }
}
