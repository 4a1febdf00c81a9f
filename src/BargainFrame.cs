/*
 * Runs the modal bargain screen. Callers set goalId and roleId before activation, and result
 * carries the outcome. Activating resets result and has the wrapper build its reels. Start
 * messages drive the wrapper, and close messages cancel.
 */
using UnityEngine;

public class BargainFrame : GUIFrame
{
    public static BargainFrame instance;

    public int goalId;
    public int result;
    public int roleId;

    public BargainFrame(int id) : base(id)
    {
        if (instance == null)
        {
            instance = this;
        }
        needBlurScene = false;
        haveShowAnimation = false;
        isModal = true;
    }

    public override void Active()
    {
        base.Active();
        // -1 means no outcome yet; the wrapper later writes 0 to 3 matched columns, and closing
        // writes 0.
        result = -1;
    }

    public override void OnActivated()
    {
        base.OnActivated();
        // The name matches BargainFrameWrapper.Init(int), which builds the reels around this goal
        // id.
        CallWapperFunction("Init", goalId);
        if(!App.Game.NewbieGuideMgr.bBarginPlayed)
        {
            App.Game.NewbieGuideMgr.ActiveGuides(52018);
        }
    }

    internal override void RegisterHandlers(GUIMsgMgr mgr)
    {
        base.RegisterHandlers(mgr);
        mgr.RegisterHandler(SysUtil.StringToHash("BarginStartMsg"), new GUIMsgMgr.GUIMsgHandler(HandleStartMsg));
        mgr.RegisterHandler(SysUtil.StringToHash("BarginCloseMsg"), new GUIMsgMgr.GUIMsgHandler(HandleCloseMsg));
    }
    internal override void UnRegisterHandlers(GUIMsgMgr mgr)
    {
        base.UnRegisterHandlers(mgr);
        mgr.UnRegisterHandler(SysUtil.StringToHash("BarginStartMsg"), new GUIMsgMgr.GUIMsgHandler(HandleStartMsg));
        mgr.UnRegisterHandler(SysUtil.StringToHash("BarginCloseMsg"), new GUIMsgMgr.GUIMsgHandler(HandleCloseMsg));
    }

    void HandleStartMsg(GUIMsg msg)
    {
        if (!IsActive)
        {
            return;
        }
        // Each start message either spins the reels or stops the next one, as CheckButtonClick
        // decides.
        CallWapperFunction("CheckButtonClick");
    }

    void HandleCloseMsg(GUIMsg msg)
    {
        if (!IsActive)
        {
            return;
        }
        BargainFrame.instance.result = 0;//cancel
    }
}
