/// <summary>
/// Controls the non-modal battle result screen, whose handlers ignore messages while it is
/// inactive. Each activation clears bUnlockHandled and has the wrapper refresh its grade display. A
/// replay message asks the active BattleState, if there is one, to prepare playback. A return
/// message takes the first unlock for the world's current date that has bShowHint set. The first
/// time per activation, it hands that unlock to UnlockNotificationFrame and activates that frame;
/// otherwise, or when no such unlock exists, it asks the wrapper to switch to build mode, so a
/// second press after the notice leaves the screen.
/// </summary>
public class BattleResultFrame : GUIFrame
{
    bool bUnlockHandled = false;

    public BattleResultFrame(int id) : base(id)
    {
        isModal = false;
        haveShowAnimation = false;
    }

    public override void Active()
    {
        base.Active();
        bUnlockHandled = false;
        CallWapperFunction("RefreshUI");
    }

    public override void DeActive()
    {
        base.DeActive();
    }

    void HandlerBtnReplayMsg(GUIMsg msg)
    {
        if (!IsActive)
        {
            return;
        }
        BattleState battleState = App.Game.GameStateMgr.ActiveState as BattleState;
        if (battleState != null)
        {
            battleState.PreparePlayback();
        }
    }

    void HandlerBtnReturnMsg(GUIMsg msg)
    {
        if (!IsActive)
        {
            return;
        }

        var unlocks = App.Game.GDHolder.GetUnlock(App.Game.World.month, App.Game.World.day, App.Game.World.year);
        UnlockConfig unlockOb = null;
        foreach (var unlock in unlocks)
        {
            if (unlock.bShowHint == true)
            {
                unlockOb = unlock;
                break;
            }
        }

        if (unlockOb != null && unlockOb.bShowHint == true && !bUnlockHandled)
        {
            bUnlockHandled = true;
            UnlockNotificationFrame.Instance.unlockFunction = unlockOb;
            App.Game.GUIFrameMgr.Active(GUIFrameID.UnlockNotification);
        }
        else
        {
            CallWapperFunction("SwitchToBuildMode");
        }
    }

    internal override void RegisterHandlers(GUIMsgMgr mgr)
    {
        base.RegisterHandlers(mgr);
        mgr.RegisterHandler(SysUtil.StringToHash("BtnReplay"), new GUIMsgMgr.GUIMsgHandler(HandlerBtnReplayMsg));
        mgr.RegisterHandler(SysUtil.StringToHash("BtnReturnFromBattleMsg"), new GUIMsgMgr.GUIMsgHandler(HandlerBtnReturnMsg));
    }

    internal override void UnRegisterHandlers(GUIMsgMgr mgr)
    {
        base.UnRegisterHandlers(mgr);
        mgr.UnRegisterHandler(SysUtil.StringToHash("BtnReplay"), new GUIMsgMgr.GUIMsgHandler(HandlerBtnReplayMsg));
        mgr.UnRegisterHandler(SysUtil.StringToHash("BtnReturnFromBattleMsg"), new GUIMsgMgr.GUIMsgHandler(HandlerBtnReturnMsg));
    }
}
