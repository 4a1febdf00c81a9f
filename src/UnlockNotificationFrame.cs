using System;
using UnityEngine;
using System.Threading.Tasks;
using Sandbox;


/// <summary>
/// Notice for a newly unlocked function; closing it returns the player from battle after a delay.
/// </summary>
public class UnlockNotificationFrame : GUIFrame
{
    // global instance
    public static UnlockNotificationFrame Instance;
    /// <summary>
    /// Must be set before the frame is shown; the wrapper reads its name in Start.
    /// </summary>
    public UnlockConfig unlockFunction;   // 用于显示的实体信息

    public UnlockNotificationFrame(int id)
        : base(id)
    {
        if (Instance == null)
        {
            Instance = this;
        }

        // custom settings
        needBlurScene = false;
        haveShowAnimation = false;
        isModal = false;
        bFadeBeforeActive = false;
    }

    #region 事件
    internal override void RegisterHandlers(GUIMsgMgr mgr)
    {
        base.RegisterHandlers(mgr);
        mgr.RegisterHandler(SysUtil.StringToHash("BtnCloseMsg"), HandleBtnCloseMsg);
    }

    internal override void UnRegisterHandlers(GUIMsgMgr mgr)
    {
        base.UnRegisterHandlers(mgr);
        mgr.UnRegisterHandler(SysUtil.StringToHash("BtnCloseMsg"), HandleBtnCloseMsg);
    }
    #endregion

    #region 处理消息
    private void HandleBtnCloseMsg(GUIMsg msg)
    {
        if (!IsActive)
        {
            return;
        }

        // Closes on the game's clock, so the handler returns at once and the close runs on the frame loop.
        // duration must be less than battle produce which is 15s.
        App.TimeClock.SetTimer(2f, PendingClose);
    }

    void PendingClose()
    {
        App.Game.GUIFrameMgr.DeActive(GUIFrameID.UnlockNotification, false);

        // Sent after the notice is closed, so the battle-return handling follows it.
        GUIMsg msg = new GUIMsg("BtnReturnFromBattleMsg");
        App.Game.GUIFrameMgr.GUIMsgMgr.SendMsg(msg);

    }

    #endregion
}
