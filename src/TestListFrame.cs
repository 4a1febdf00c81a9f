/// <summary>
/// Modal test list frame with a show animation. Activation calls the wrapper's Init, and a
/// ClostTestMsg closes the frame if it is active. The static currentTab is shared with the wrapper,
/// which reads it to choose the visible page and list.
/// </summary>
public class TestListFrame : GUIFrame
{
    public static int currentTab = 0;

    public TestListFrame(int id) : base(id)
    {
        isModal = true;
        haveShowAnimation = true;
    }

    public override void Active()
    {
        base.Active();
    
        CallWapperFunction("Init", null);
    }


    internal override void RegisterHandlers(GUIMsgMgr mgr)
    {
        base.RegisterHandlers(mgr);

        mgr.RegisterHandler(SysUtil.StringToHash("ClostTestMsg"), new GUIMsgMgr.GUIMsgHandler(HandleCloseMessage));
        
    }

    internal override void UnRegisterHandlers(GUIMsgMgr mgr)
    {
        base.UnRegisterHandlers(mgr);

        mgr.UnRegisterHandler(SysUtil.StringToHash("ClostTestMsg"), new GUIMsgMgr.GUIMsgHandler(HandleCloseMessage));
    }

    void HandleCloseMessage(GUIMsg msg)
    {
        // Messages that arrive while the frame is inactive are ignored.
        if(!IsActive)
        {
            return;
        }

        App.Game.GUIFrameMgr.DeActive(GUIFrameID.TestListFrame, false);
    }

}
