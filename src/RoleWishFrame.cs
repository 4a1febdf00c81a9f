/*
 * Frame that shows the detail of one role wish and turns its button messages into actions. While
 * it is active the main UI buttons are hidden, and they come back when it closes. Accepting sends
 * SelectWishMsg. Completing or removing looks up the wish at MainUIFrame's
 * wishIndexCheckingDetail, then claims its reward or removes it and hides the wish list. Each
 * action also closes the RoleWishDetail frame.
 */
using UnityEngine;

public class RoleWishFrame : GUIFrame
{
    public RoleWishFrame(int id)
        : base(id)
    {
        // Not modal, with no scene blur and no fade before activation, but with a show animation.
        needBlurScene = false;
        haveShowAnimation = true;
        isModal = false;
        bFadeBeforeActive = false;
    }
    public override void Active()
    {
        base.Active();
        // The main UI buttons are touched only when MainUIFrame is active, so this frame can open
        // without the main UI.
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

    #region register handler

    internal override void RegisterHandlers(GUIMsgMgr mgr)
    {
        base.RegisterHandlers(mgr);
        mgr.RegisterHandler(SysUtil.StringToHash("BtnCloseWishFrameMsg"), new GUIMsgMgr.GUIMsgHandler(HandleBtnCloseMsg));
        mgr.RegisterHandler(SysUtil.StringToHash("BtnAcceptWishMsg"), new GUIMsgMgr.GUIMsgHandler(HandleBtnStartMsg));
        mgr.RegisterHandler(SysUtil.StringToHash("BtnDoneWishMsg"), new GUIMsgMgr.GUIMsgHandler(HandleBtnDoneMsg));
        mgr.RegisterHandler(SysUtil.StringToHash("BtnRemoveWishMsg"), new GUIMsgMgr.GUIMsgHandler(HandleBtnRemoveMsg));
    }
    internal override void UnRegisterHandlers(GUIMsgMgr mgr)
    {
        base.UnRegisterHandlers(mgr);
        // New delegates still match the registered ones, because delegates with the same target
        // and method compare equal.
        mgr.UnRegisterHandler(SysUtil.StringToHash("BtnCloseWishFrameMsg"), new GUIMsgMgr.GUIMsgHandler(HandleBtnCloseMsg));
        mgr.UnRegisterHandler(SysUtil.StringToHash("BtnAcceptWishMsg"), new GUIMsgMgr.GUIMsgHandler(HandleBtnStartMsg));
        mgr.UnRegisterHandler(SysUtil.StringToHash("BtnDoneWishMsg"), new GUIMsgMgr.GUIMsgHandler(HandleBtnDoneMsg));
        mgr.UnRegisterHandler(SysUtil.StringToHash("BtnRemoveWishMsg"), new GUIMsgMgr.GUIMsgHandler(HandleBtnRemoveMsg));
    }

    void HandleBtnCloseMsg(GUIMsg msg)
    {
        // Messages that arrive while this frame is inactive are ignored. Every handler here uses
        // the same guard.
        if (!IsActive)
            return;

        App.Game.GUIFrameMgr.DeActive(GUIFrameID.RoleWishDetail);
    }

    void HandleBtnStartMsg(GUIMsg msg)
    {
        if (!IsActive)
            return;

        QuickParamMsg qmsg = new QuickParamMsg("SelectWishMsg");
        App.Game.GUIFrameMgr.GUIMsgMgr.SendMsg(qmsg);
        App.Game.GUIFrameMgr.DeActive(GUIFrameID.RoleWishDetail);
    }

    void HandleBtnDoneMsg(GUIMsg msg)
    {
        if (!IsActive)
            return;

        App.Game.GUIFrameMgr.DeActive(GUIFrameID.RoleWishDetail);
        DataSysUser dataSysUser = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
        int index = MainUIFrame.Instance.wishIndexCheckingDetail;
        // Uses the wish index stored on MainUIFrame, which must lie within the user's wishes list.
        RoleWish wish = dataSysUser.viewUser.wishes[index];
        dataSysUser.GetWishReward(wish);
        MainUIFrame.Instance.HideCurrentWishList();
    }

    void HandleBtnRemoveMsg(GUIMsg msg)
    {
        if (!IsActive)
            return;

        App.Game.GUIFrameMgr.DeActive(GUIFrameID.RoleWishDetail);
        DataSysUser dataSysUser = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
        int index = MainUIFrame.Instance.wishIndexCheckingDetail;
        RoleWish wish = dataSysUser.viewUser.wishes[index];
        dataSysUser.RemoveWish(wish);
        MainUIFrame.Instance.HideCurrentWishList();
    }

    #endregion
}
