/*
 * A non-modal frame for starting a challenge battle that hides the main UI buttons while it is
 * open. Close returns to the main UI. Start spends one challenge ticket and sets BattleState's
 * battle type, shop and first challenge level. It then closes the frame, darkens the screen and
 * switches to the battle state one second later by timer.
 */
using UnityEngine;

public class ChallengeFrame : GUIFrame
{
    public ChallengeFrame(int id) : base(id)
    {
        needBlurScene = false;
        haveShowAnimation = true;
        isModal = false;
        bFadeBeforeActive = false;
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

    internal override void RegisterHandlers(GUIMsgMgr mgr)
    {
        base.RegisterHandlers(mgr);
        mgr.RegisterHandler(SysUtil.StringToHash("BtnCloseChallengeFrameMsg"), new GUIMsgMgr.GUIMsgHandler(HandleBtnCloseMsg));
        mgr.RegisterHandler(SysUtil.StringToHash("BtnStartChallengeMsg"), new GUIMsgMgr.GUIMsgHandler(HandleBtnStartMsg));
    }

    internal override void UnRegisterHandlers(GUIMsgMgr mgr)
    {
        base.UnRegisterHandlers(mgr);
        mgr.UnRegisterHandler(SysUtil.StringToHash("BtnCloseChallengeFrameMsg"), new GUIMsgMgr.GUIMsgHandler(HandleBtnCloseMsg));
        mgr.UnRegisterHandler(SysUtil.StringToHash("BtnStartChallengeMsg"), new GUIMsgMgr.GUIMsgHandler(HandleBtnStartMsg));
    }

    private void HandleBtnCloseMsg(GUIMsg msg)
    {
        if (!IsActive)
            return;
        App.Game.GUIFrameMgr.DeActive(GUIFrameID.ChallengeFrame);
        // Closing reactivates the main UI frame as well as hiding this one.
        App.Game.GUIFrameMgr.Active(GUIFrameID.MainUIFrame);
    }

    private void HandleBtnStartMsg(GUIMsg msg)
    {
        if (!IsActive)
            return;

        DataSysUser dsuser = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
        // Without a ticket the handler returns silently and the frame stays open. The ticket is
        // spent only after the check passes.
        bool bEnough = dsuser.CheckChallengeTicket(1);
        if (!bEnough)
            return;

        dsuser.CostChallengeTicket(1);

        // The shop is taken from the active build state, so starting a challenge relies on build
        // mode being active.
        BuildState bs = App.Game.GameStateMgr.ActiveState as BuildState;
        BattleState.currentBattleType = BattleState.BattleType.BattleType_Challenge;
        BattleState.currentShop = bs.currentShop;
        // The challenge is always the first level listed in the world's current effect.
        BattleState.challengeInstanceID = App.Game.World.currentWorldEffect.challengeLevels[0];
        App.Game.GUIFrameMgr.DeActive(GUIFrameID.ChallengeFrame);

        UIUtil.DarkScreenByScreenAnim();
        // The state switch runs one second later from the clock timer, after the screen-darkening
        // animation has started.
        App.TimeClock.SetTimer(1f, new Clock.TimeOverHandle(SwithToBattleAfterTime));
    }

    private void SwithToBattleAfterTime()
    {
        BuildState.SwitchToBattleState();
    }
}
