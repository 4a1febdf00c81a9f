/// <summary>
/// Modal message box frame. ShowMsgBox hands the text and confirm handler to the wrapper's
/// InitMsgBox, then activates the frame. The wrapper handles the confirm click itself.
/// </summary>
public class MsgBoxFrame : GUIFrame
{
    public MsgBoxFrame(int id)
        : base(id)
    {
        isModal = true;
        this.haveShowAnimation = true;
    }

    public static void ShowMsgBox(MsgBoxParam param)
    {
        var msgbox = App.Game.GUIFrameMgr.GetFrame(GUIFrameID.MsgBoxFrame) as MsgBoxFrame;
        // InitMsgBox runs before Active so the text and handler are already in place when the box
        // appears.
        msgbox.CallWapperFunction("InitMsgBox", param);
        App.Game.GUIFrameMgr.Active(GUIFrameID.MsgBoxFrame);
    }

    public override void Active()
    {
        base.Active();
    }
    public override void DeActive()
    {
        base.DeActive();
    }
    
    public class MsgBoxParam
    {
        public string msg;
        public MsgBoxFrameWrapper.MsgBoxEventHandler handler;
    }

    private void HandlerBtnOKMsg(GUIMsg msg)
    {
        if (!this.IsActive)
            return;
    }

    internal override void RegisterHandlers(GUIMsgMgr mgr)
    {
        base.RegisterHandlers(mgr);
    }
    internal override void UnRegisterHandlers(GUIMsgMgr mgr)
    {
        base.UnRegisterHandlers(mgr);
    }
}
