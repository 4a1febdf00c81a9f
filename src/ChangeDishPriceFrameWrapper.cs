/*
 * Edits the price of ChangeDishPriceFrame.dishToChange. Start fills the name label and puts the
 * current price in the input. The plus and minus buttons change the input text by one, and the
 * lower bound is 0. Confirm stores the parsed value in ChangeDishPriceFrame.newPrice and sends two
 * refresh messages.
 */
using UnityEngine;
using System;

public class ChangeDishPriceFrameWrapper : GUIFrameWrapper {

    public UIInput ipt_newPrice;
    public UILabel lb_name;

	// Use this for initialization
	void Start () {
        RefreshUI();
	}

    /// <summary>
    /// Should refresh with current dish
    /// </summary>
    private void RefreshUI()
    {
        // With no dish set, the error is logged and the input keeps whatever text it had.
        if (ChangeDishPriceFrame.dishToChange == null)
        {
            Logger.LogError("ChangeDishPriceFrameWrapper refreshUI error!");    
            return;
        }
        lb_name.text = "Set Price of " + ChangeDishPriceFrame.dishToChange.name;
        ipt_newPrice.value = ChangeDishPriceFrame.dishToChange.price.ToString();
    }


    /// <summary>
    /// Called when clicked confirm
    /// </summary>
    public void ConfirmNewPrice()
    {
        // Text that is not an integer keeps the dish's current price.
        int parsedPrice;
        if (!int.TryParse(ipt_newPrice.value, out parsedPrice))
        {
            parsedPrice = ChangeDishPriceFrame.dishToChange.price;
        }
        ChangeDishPriceFrame.newPrice = parsedPrice;

        // These messages only ask the shop detail and dish UI to redraw; newPrice is applied by
        // ChangeDishPriceFrame's confirm handler.
        QuickParamMsg msg = new QuickParamMsg("RefreshCurrentShopDetailMsg");
        App.Game.GUIFrameMgr.GUIMsgMgr.SendMsg(msg);
        msg = new QuickParamMsg("RefreshDishUIMsg");
        App.Game.GUIFrameMgr.GUIMsgMgr.SendMsg(msg);
    }

    public void AddOne()
    {
        var val = Convert.ToInt32(ipt_newPrice.value);
        val++;
        ipt_newPrice.value = val.ToString();
    }

    public void MinusOne()
    {
        var val = Convert.ToInt32(ipt_newPrice.value);
        val--;
        // Clamps at zero: "0" minus one gives -1, which becomes 0. AddOne has no upper bound.
        if (val < 0)
        {
            val = 0;
        }
        ipt_newPrice.value = val.ToString();
    }
}
