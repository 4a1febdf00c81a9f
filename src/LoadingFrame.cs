/*
 * Defines the modal loading screen frame, with no show animation and no post-show effect; each
 * construction becomes the static instance, and param is a public slot for the loading state
 * parameters.
 */
using UnityEngine;

// Loading载入界面
class LoadingFrame : GUIFrame
{
    public static LoadingFrame instance = null;

    public LoadingStateParam param;

    public LoadingFrame(int id)
        : base(id)
    {
        instance = this;
        isModal = true;
        haveShowAnimation = false;
        haveFXAfterShown = false;
    }

    private void HandleXMessage(GUIMsg msg)
    {
        if (!IsActive)
            return;
    }

    internal override void RegisterHandlers(GUIMsgMgr mgr)
    {
        base.RegisterHandlers(mgr);
        mgr.RegisterHandler(SysUtil.StringToHash("XMessage"), HandleXMessage);
    }

    internal override void UnRegisterHandlers(GUIMsgMgr mgr)
    {
        base.UnRegisterHandlers(mgr);
        mgr.UnRegisterHandler(SysUtil.StringToHash("XMessage"), HandleXMessage);
    }
}
