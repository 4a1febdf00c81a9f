/*
 * Frame for NPC dialogs. The caller fills the public fields before activation, and the frame's
 * wrapper reads them when it starts. A speed-up message makes the wrapper show its next line or
 * finish the dialog.
 */
using UnityEngine;

public class NPCDialogFrame : GUIFrame
{
    public static NPCDialogFrame Instance;

    public int scenarioId;
    public string messageStr;
    public int roleId2Replace;
    public int param1;
    /// <summary>
    /// Run by OnDialogCompleted before the frame is deactivated; it may be null.
    /// </summary>
    public CommonDlg.ProcessConfirm proccessConfirm;

    public NPCDialogFrame(int id):base(id)
    {
        needBlurScene = false;
        haveShowAnimation = false;
        Instance = this;
        needResBarType = ENeedResBarType.eNotNeed;
    }
    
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

    private void HandleSpeedUpDialogMsg(GUIMsg msg)
    {
        if (!IsActive)
            return;

        // Calls the wrapper's SpeedUpDialog by its name, so that method must keep the name.
        CallWapperFunction("SpeedUpDialog");
    }

    public override void Active()
    {
        base.Active();
    }

    public void OnDialogCompleted()
    {
        if (proccessConfirm!=null)
        {
            proccessConfirm();
        }
        App.Game.GUIFrameMgr.DeActive(GUIFrameID.NPCDialogFrame);
    }
}
