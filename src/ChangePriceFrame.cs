/*
 * Modal frame for changing the price of a menu dish held in item. On activation, the wrapper's
 * RefreshUI copies item.price into newPrice and draws the labels. The plus and minus messages step
 * newPrice, with 0 as the lower bound, and then redraw. Confirm writes newPrice into item.price,
 * while cancel keeps the old price. Both close this frame and open ShopMenuFrame.
 */
using UnityEngine;

public class ChangePriceFrame : GUIFrame
{
    /// <summary>
    /// Only the first frame built is kept here; ChangePriceWrapper reads item and newPrice through
    /// it.
    /// </summary>
    public static ChangePriceFrame instance;
    public PBViewDish item;
    public int newPrice;

    public ChangePriceFrame(int id) : base(id)
    {
        if (instance == null)
        {
            instance = this;
        }
        needBlurScene = false;
        haveShowAnimation = false;
        isModal = true;
    }

    public override void Active()
    {
        base.Active();
        CallWapperFunction("RefreshUI", null);
    }


    internal override void RegisterHandlers(GUIMsgMgr mgr)
    {
        base.RegisterHandlers(mgr);
        mgr.RegisterHandler(SysUtil.StringToHash("changePriceConfirmMsg"), HandleChangePriceConfirmMsg);
		mgr.RegisterHandler (SysUtil.StringToHash ("changePriceCancelMsg"), HandleChangePriceCancelMsg);
        mgr.RegisterHandler(SysUtil.StringToHash("changePricePlusMsg"), HandleChangePricePlusMsg);
        mgr.RegisterHandler(SysUtil.StringToHash("changePriceMinusMsg"), HandleChangePriceMinusMsg);
    }

    internal override void UnRegisterHandlers(GUIMsgMgr mgr)
    {
        base.UnRegisterHandlers(mgr);
        mgr.UnRegisterHandler(SysUtil.StringToHash("changePriceConfirmMsg"), HandleChangePriceConfirmMsg);
        mgr.UnRegisterHandler(SysUtil.StringToHash("changePriceCancelMsg"), HandleChangePriceCancelMsg);
		mgr.UnRegisterHandler(SysUtil.StringToHash("changePricePlusMsg"), HandleChangePricePlusMsg);
		mgr.UnRegisterHandler(SysUtil.StringToHash("changePriceMinusMsg"), HandleChangePriceMinusMsg);
    }

    private void HandleChangePriceConfirmMsg(GUIMsg msg)
    {
        if (!IsActive)
            return;

        // The price is written straight onto the dish object, and no instruction is queued.
        item.price = newPrice;
		App.Game.GUIFrameMgr.DeActive(GUIFrameID.ShopChangePriceFrame, false);
		App.Game.GUIFrameMgr.Active(GUIFrameID.ShopMenuFrame);
    }
    private void HandleChangePriceCancelMsg(GUIMsg msg)
	{
		if (!IsActive)
			return;
		App.Game.GUIFrameMgr.DeActive(GUIFrameID.ShopChangePriceFrame, false);
		App.Game.GUIFrameMgr.Active(GUIFrameID.ShopMenuFrame);
	}
    private void HandleChangePricePlusMsg(GUIMsg msg)
    {
        if (!IsActive)
            return;

        newPrice++;
	
        CallWapperFunction("RefreshNewPrice", null);
    }
    private void HandleChangePriceMinusMsg(GUIMsg msg)
    {
        if (!IsActive)
            return;

        // Clamped at zero: a price of 0 minus one gives -1, which becomes 0.
        newPrice--;
	    if (newPrice < 0)
	    {
		    newPrice = 0;
	    }
      CallWapperFunction("RefreshNewPrice", null);
    }
}
