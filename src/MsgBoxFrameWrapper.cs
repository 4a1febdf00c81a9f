/*
 * Fills the message box text and collects confirm handlers. Clicking confirm hides the box first,
 * then runs every handler combined into OnConfirm.
 */
using System;
using UnityEngine;

public class MsgBoxFrameWrapper : GUIFrameWrapper
{
    public UILabel text;

    public delegate void MsgBoxEventHandler();
    public event MsgBoxEventHandler OnConfirm;

    void InitMsgBox(MsgBoxFrame.MsgBoxParam param)
    {
        this.text.text = param.msg;
        AddDelegate(param.handler);
    }

    public void AddDelegate(MsgBoxEventHandler handler)
    {
        // Combine appends, so each InitMsgBox call adds its handler to those already held.
        OnConfirm = (MsgBoxEventHandler)Delegate.Combine(OnConfirm, handler);
    }

    /// <summary>
    /// 用户点击确认按钮触发事件
    /// </summary>
    public void OnConfirmButtonClicked()
    {
        App.Game.GUIFrameMgr.DeActive(GUIFrameID.MsgBoxFrame);

        if (OnConfirm != null)
        {
            OnConfirm();
        }
    }
}
