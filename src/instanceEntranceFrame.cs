/*
 * An entrance frame that sends the player to other frames based on the message it receives. The
 * main button switches to the shop browser, the activity button switches to the instance browser,
 * and close returns to the main UI. The additional button only shows a not-open toast. Each
 * handler ignores its message while the frame is inactive, and the constructor turns off scene
 * blur and the show animation and requests the resource bar.
 */
using Sandbox;

public class InstanceEntranceFrame : GUIFrame
{
    public InstanceEntranceFrame(int id)
        : base(id)
    {
        this.needBlurScene = false;
        this.haveShowAnimation = false;
        this.needResBarType = ENeedResBarType.eNeed;
    }

    public override void Active()
    {
        // Adds nothing beyond base.Active.
        base.Active();
    }


    void HandleBtnCloseInstanceEntranceMsg(GUIMsg msg)
    {
        if (IsActive == false) return;

        App.Game.GUIFrameMgr.DeActive(GUIFrameID.InstanceEntranceFrame);
        App.Game.GUIFrameMgr.Active(GUIFrameID.MainUIFrame);
    }

    void HandleBtnInstanceMainMsg(GUIMsg msg)
    {
        if (IsActive == false) return;

        // Closes this frame before opening the next one, the same order the close and activity
        // handlers use.
        App.Game.GUIFrameMgr.DeActive(GUIFrameID.InstanceEntranceFrame);
        App.Game.GUIFrameMgr.Active(GUIFrameID.ShopBrowserFrame);
    }

    void SwithToBattleAfterTime()
    {
        BuildState.SwitchToBattleState();
    }

    void HandleBtnInstanceAdditionalMsg(GUIMsg msg)
    {
        if (IsActive == false) return;

        UIUtil.ShowToast("暂未开放");
    }

    void HandleBtnInstanceActivityMsg(GUIMsg msg)
    {
        if (IsActive == false) return;

        App.Game.GUIFrameMgr.DeActive(GUIFrameID.InstanceEntranceFrame);
        App.Game.GUIFrameMgr.Active(GUIFrameID.InstanceBrowserFrame);



    }

    internal override void RegisterHandlers(GUIMsgMgr mgr)
    {
        base.RegisterHandlers(mgr);
        mgr.RegisterHandler(SysUtil.StringToHash("BtnInstanceMainMsg"), HandleBtnInstanceMainMsg);
        mgr.RegisterHandler(SysUtil.StringToHash("BtnInstanceAdditionalMsg"), HandleBtnInstanceAdditionalMsg);
        mgr.RegisterHandler(SysUtil.StringToHash("BtnInstanceActivityMsg"), HandleBtnInstanceActivityMsg);
        mgr.RegisterHandler(SysUtil.StringToHash("BtnCloseInstanceEntranceMsg"), HandleBtnCloseInstanceEntranceMsg);
    }


    /// <summary>
    /// Unregisters the same four hashes and handlers registered above, so the two lists have to
    /// stay in step.
    /// </summary>
    internal override void UnRegisterHandlers(GUIMsgMgr mgr)
    {
        base.UnRegisterHandlers(mgr);
        mgr.UnRegisterHandler(SysUtil.StringToHash("BtnInstanceMainMsg"), HandleBtnInstanceMainMsg);
        mgr.UnRegisterHandler(SysUtil.StringToHash("BtnInstanceAdditionalMsg"), HandleBtnInstanceAdditionalMsg);
        mgr.UnRegisterHandler(SysUtil.StringToHash("BtnInstanceActivityMsg"), HandleBtnInstanceActivityMsg);
        mgr.UnRegisterHandler(SysUtil.StringToHash("BtnCloseInstanceEntranceMsg"), HandleBtnCloseInstanceEntranceMsg);
    }



}
