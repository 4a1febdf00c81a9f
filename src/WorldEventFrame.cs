/*
 * A frame without the resource bar. While it is active the main UI's buttons are hidden, and they
 * are shown again when it closes. EvtSpeedUpDialogMsg is forwarded to the wrapper's SpeedUpDialog.
 */
using UnityEngine;
using Sandbox;

public class WorldEventFrame : GUIFrame
{
    public WorldEventFrame(int id)
        : base(id)
    {
        // UI界面类型
        needBlurScene = false;
        haveShowAnimation = false;
        needResBarType = ENeedResBarType.eNotNeed;     // 始终全屏显示。
    }

    #region 
    internal override void RegisterHandlers(GUIMsgMgr mgr)
    {
        base.RegisterHandlers(mgr);
        mgr.RegisterHandler(SysUtil.StringToHash("EvtSpeedUpDialogMsg"), HandleSpeedUpDialogMsg);
    }

    internal override void UnRegisterHandlers(GUIMsgMgr mgr)
    {
        base.UnRegisterHandlers(mgr);
        mgr.UnRegisterHandler(SysUtil.StringToHash("EvtSpeedUpDialogMsg"), HandleSpeedUpDialogMsg);
    }

    #endregion

    #region 处理消息
    private void HandleSpeedUpDialogMsg(GUIMsg msg)
    {
        // 检查Window是否和消息的目的地匹配
        if (!IsActive)
        {
            return;
        }

        CallWapperFunction("SpeedUpDialog");
    }

    /// <summary>
    /// MainUIFrame.Instance is touched only if that frame is active, both here and in DeActive.
    /// </summary>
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

        // 重新显示主界面按钮
        if (App.Game.GUIFrameMgr.IsActive(GUIFrameID.MainUIFrame))
        {
            MainUIFrame.Instance.ShowButtons(true);
        }
    }
    #endregion
}
