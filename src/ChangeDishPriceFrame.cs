/*
 * Applies a price chosen in ChangeDishPriceFrameWrapper to the static dishToChange when the
 * confirm message arrives, and closes without changes on discard. A dish whose id is 0 has its
 * price patched inside the shop's pending add-dish instruction. Any other dish gets a new
 * change-price instruction queued on the current shop's Modifier.
 */
using UnityEngine;

public class ChangeDishPriceFrame : GUIFrame
{
    /// <summary>
    /// Shared with ChangeDishPriceFrameWrapper, which writes newPrice in ConfirmNewPrice; the
    /// confirm handler reads both fields.
    /// </summary>
    public static PBViewDish dishToChange;
    public static int newPrice;
    
    public ChangeDishPriceFrame(int id) : base(id)
    {
        needBlurScene = false;
        haveShowAnimation = true;
        isModal = true;
    }
    
    internal override void RegisterHandlers(GUIMsgMgr mgr)
    {
        base.RegisterHandlers(mgr);
        mgr.RegisterHandler(SysUtil.StringToHash("DiscardChangeDishPriceMsg"), HandleDiscardMsg);
        mgr.RegisterHandler(SysUtil.StringToHash("ConfirmChangeDishPriceMsg"), HandleConfirmMsg);
    }

    internal override void UnRegisterHandlers(GUIMsgMgr mgr)
    {
        base.UnRegisterHandlers(mgr);
        mgr.UnRegisterHandler(SysUtil.StringToHash("DiscardChangeDishPriceMsg"), HandleDiscardMsg);
        mgr.UnRegisterHandler(SysUtil.StringToHash("ConfirmChangeDishPriceMsg"), HandleConfirmMsg);
    }
    
    private void HandleDiscardMsg(GUIMsg msg)
    {
        // Messages are matched only by name hash, so they are ignored while this frame is not
        // active.
        if(!IsActive)
            return;
        
        App.Game.GUIFrameMgr.DeActive(GUIFrameID.ChangeDishPriceFrame, false);
    }
    
    private void HandleConfirmMsg(GUIMsg msg)
    {
        if(!IsActive)
            return;
        
        // Id 0 takes the pending add-dish path; any other id queues a separate change-price
        // instruction.
        if (dishToChange.id == 0)
        {
            Instruction history = DishDetailFrame.currentShop.Modifier.GetInstruction(InstructionType.Ins_shop_AddDishOnMenu);
            // The add-dish instruction stores pairs of (dish type, price). For [4, 30, 9, 25] and
            // dish type 9, the match is at index 2 and index 3 becomes newPrice. Only the first
            // match is changed.
            for (int i = 0; i < history._intValue.Count; i+=2)
            {
                if (history._intValue[i] == dishToChange.type)
                {
                    history._intValue[i +1] = newPrice;
                    break;
                }
            }
            // The dish object's price is set even when no pair matched.
            dishToChange.price = newPrice;
        }
        else
        {
            // The queued values are [dish id, new price], in that order.
            Instruction ins = new Instruction();
            ins.type = InstructionType.Ins_shop_ChangePriceDishOnMenu;
            ins._intValue = new System.Collections.Generic.List<int>();
            ins._intValue.Add(dishToChange.id);
            ins._intValue.Add(newPrice);
            DishDetailFrame.currentShop.Modifier.AddInstruction(ins);
        }
        App.Game.GUIFrameMgr.DeActive(GUIFrameID.ChangeDishPriceFrame, false);
    }
}
