/// <summary>
/// A modal employee-detail frame with a show animation; callers set the static currentEmployee
/// before activating it. While its handler is registered, the close message deactivates the frame,
/// and the message is ignored while the frame is inactive.
/// </summary>
public class EmployeeDetailFrame : GUIFrame
{
    public static Employee currentEmployee;

    public EmployeeDetailFrame(int id) : base(id) { isModal = true; haveShowAnimation = true; }

    void HandleCloseMessage(GUIMsg msg)
    {
        if (IsActive == false)
            return;
        App.Game.GUIFrameMgr.DeActive(GUIFrameID.EmployeeDetailFrame);
    }


    internal override void RegisterHandlers(GUIMsgMgr mgr)
    {
        base.RegisterHandlers(mgr);
        mgr.RegisterHandler(SysUtil.StringToHash("EmployeeDetailCloseMsg"), HandleCloseMessage);
    }
    internal override void UnRegisterHandlers(GUIMsgMgr mgr)
    {
        base.UnRegisterHandlers(mgr);
        mgr.UnRegisterHandler(SysUtil.StringToHash("EmployeeDetailCloseMsg"), HandleCloseMessage);
    }
}
