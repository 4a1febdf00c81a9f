/// <summary>
/// A modal dish-detail frame with a show animation that reads which dish to show from the static
/// currentShop and currentDish; callers set these before activating the frame. While its handlers
/// are registered, a close message deactivates the frame and a refresh message calls the wrapper's
/// RefreshUI. Both handlers do nothing while the frame is inactive.
/// </summary>
public class DishDetailFrame : GUIFrame
{
    public static Shop currentShop;
    public static PBViewDish currentDish;

    public DishDetailFrame(int id) : base(id) { isModal = true; haveShowAnimation = true; }

    void HandleCloseMessage(GUIMsg msg)
    {
        if (IsActive == false)
            return;
        App.Game.GUIFrameMgr.DeActive(GUIFrameID.DishDetailFrame);
    }

    void HandleRefreshMessage(GUIMsg msg)
    {
        if (IsActive == false)
            return;

        CallWapperFunction("RefreshUI");
    }

    internal override void RegisterHandlers(GUIMsgMgr mgr)
    {
        base.RegisterHandlers(mgr);
        mgr.RegisterHandler(SysUtil.StringToHash("DishDetailCloseMsg"), HandleCloseMessage);
        mgr.RegisterHandler(SysUtil.StringToHash("RefreshDishUIMsg"), HandleRefreshMessage);
    }
    internal override void UnRegisterHandlers(GUIMsgMgr mgr)
    {
        base.UnRegisterHandlers(mgr);
        mgr.UnRegisterHandler(SysUtil.StringToHash("DishDetailCloseMsg"), HandleCloseMessage);
        mgr.UnRegisterHandler(SysUtil.StringToHash("RefreshDishUIMsg"), HandleRefreshMessage);
    }
}
