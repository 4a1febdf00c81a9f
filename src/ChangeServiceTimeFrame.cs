/*
 * Modal frame that queues a new service time for the static shopToChange.
 * ChangeServiceTimeFrameWrapper fills newStartTime and newEndTime. Confirm adds an
 * Ins_shop_ServiceTime instruction to the shop's Modifier, and discard closes without queuing
 * anything.
 */
using UnityEngine;

public class ChangeServiceTimeFrame : GUIFrame
{
    public static Shop shopToChange;
    public static int newStartTime;
    public static int newEndTime;
    
    
    public ChangeServiceTimeFrame(int id) : base(id)
    {
        needBlurScene = false;
        haveShowAnimation = true;
        isModal = true;
    }
    
    internal override void RegisterHandlers(GUIMsgMgr mgr)
    {
        base.RegisterHandlers(mgr);
        mgr.RegisterHandler(SysUtil.StringToHash("DiscardChangeServiceTimeMsg"), HandleDiscardMsg);
        mgr.RegisterHandler(SysUtil.StringToHash("ConfirmChangeServiceTimeMsg"), HandleConfirmMsg);
    }

    internal override void UnRegisterHandlers(GUIMsgMgr mgr)
    {
        base.UnRegisterHandlers(mgr);
        mgr.UnRegisterHandler(SysUtil.StringToHash("DiscardChangeServiceTimeMsg"), HandleDiscardMsg);
        mgr.UnRegisterHandler(SysUtil.StringToHash("ConfirmChangeServiceTimeMsg"), HandleConfirmMsg);
    }
    
    private void HandleDiscardMsg(GUIMsg msg)
    {
        // Ignored unless this frame is active, as with the confirm handler.
        if(!IsActive)
            return;
        
        App.Game.GUIFrameMgr.DeActive(GUIFrameID.ChangeShopServiceTimeFrame, false);
    }
    
    private void HandleConfirmMsg(GUIMsg msg)
    {
        if(!IsActive)
            return;
        
        // The values are queued as given, in the order [start, end], and the Data times are not
        // changed here.
        Instruction ins = new Instruction();
        ins.type = InstructionType.Ins_shop_ServiceTime;
        ins._intValue = new System.Collections.Generic.List<int>();
        ins._intValue.Add(newStartTime);
        ins._intValue.Add(newEndTime);
        shopToChange.Modifier.AddInstruction(ins);
        
        App.Game.GUIFrameMgr.DeActive(GUIFrameID.ChangeShopServiceTimeFrame, false);
    }
}
