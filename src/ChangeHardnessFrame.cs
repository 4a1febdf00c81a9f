/*
 * Modal frame for the hardness setting. On each activation it has its wrapper run InitHardess, and
 * it answers BtnReturnMsg while active.
 */
using UnityEngine;

public class ChangeHardnessFrame : GUIFrame
{
    public ChangeHardnessFrame(int id) : base(id)
    { 
        isModal = true;
        haveShowAnimation = true;
    }

    public override void Active()
    {
        base.Active();
        
        // The method is found by its string name, so the name must match
        // ChangeHardnessFrameWrapper.InitHardess exactly.
        CallWapperFunction("InitHardess", null);
    }

    private void HandleCloseMessage(GUIMsg msg)
    {
        if (!IsActive)
            return;
        
        App.Game.GUIFrameMgr.DeActive(GUIFrameID.SettingsUIFrame, false);
    }

    internal override void RegisterHandlers(GUIMsgMgr mgr)
    {
        base.RegisterHandlers( mgr);

        mgr.RegisterHandler(SysUtil.StringToHash("BtnReturnMsg"), HandleCloseMessage);
    }

    internal override void UnRegisterHandlers(GUIMsgMgr mgr)
    {
        base.UnRegisterHandlers(mgr);
        mgr.UnRegisterHandler(SysUtil.StringToHash("BtnReturnMsg"), HandleCloseMessage);
    }
}
