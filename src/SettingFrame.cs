
/// <summary>
/// Settings frame that is modal and has a show animation. It asks its wrapper to run RefreshUI each
/// time it is activated, and it closes itself when BtnReturnMsg arrives while it is active.
/// </summary>
public class SettingFrame : GUIFrame
{
    public SettingFrame(int id)
        : base(id)
    {
        isModal = true;
        haveShowAnimation = true;
    }

    public override void Active()
    {
        base.Active();
        // Refreshing on each opening keeps the indicators in step with settings that were changed
        // elsewhere.
        CallWapperFunction("RefreshUI", null);
    }

    void HandleCloseMessage(GUIMsg msg)
    {
        if (!IsActive)
            return;

        App.Game.GUIFrameMgr.DeActive(GUIFrameID.SettingsUIFrame);
    }

    #region Register Handler

    internal override void RegisterHandlers(GUIMsgMgr mgr)
    {
        base.RegisterHandlers(mgr);
        mgr.RegisterHandler(SysUtil.StringToHash("BtnReturnMsg"), new GUIMsgMgr.GUIMsgHandler(HandleCloseMessage));
    }

    internal override void UnRegisterHandlers(GUIMsgMgr mgr)
    {
        base.UnRegisterHandlers(mgr);
        mgr.UnRegisterHandler(SysUtil.StringToHash("BtnReturnMsg"), new GUIMsgMgr.GUIMsgHandler(HandleCloseMessage));
    }

    #endregion
}
