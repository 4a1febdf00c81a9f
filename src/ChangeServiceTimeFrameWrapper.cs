/*
 * Edits the service times of ChangeServiceTimeFrame.shopToChange. Start copies the shop's current
 * start and end times into two inputs. Four buttons step each input by one, with 0 as the lower
 * bound. Confirm parses both inputs into the frame's static fields and sends a refresh message.
 */
using UnityEngine;

public class ChangeServiceTimeFrameWrapper : GUIFrameWrapper {
    
    public UIInput ipt_newStartTime;
    public UIInput ipt_newEndTime;
    public UILabel lb_name;
    
    // Use this for initialization
    void Start () {
        RefreshUI();
    }
    
    /// <summary>
    /// Should refresh with current shop
    /// </summary>
    private void RefreshUI()
    {
        // With no shop set, the error is logged and both inputs keep their text.
        if (ChangeServiceTimeFrame.shopToChange == null)
        {
            Logger.LogError("ChangeDishPriceFrameWrapper refreshUI error!");    
            return;
        }
        lb_name.text = "Change Service Time of " + ChangeServiceTimeFrame.shopToChange.Data.name;
        ipt_newStartTime.value = ChangeServiceTimeFrame.shopToChange.Data.serviceStartTime.ToString();
        ipt_newEndTime.value = ChangeServiceTimeFrame.shopToChange.Data.serviceEndTime.ToString();
    }
    
    
    /// <summary>
    /// Called when clicked confirm
    /// </summary>
    public void ConfirmNewPrice()
    {
        // Text that is not an integer keeps the shop's current time.
        if (!int.TryParse(ipt_newStartTime.value, out ChangeServiceTimeFrame.newStartTime))
        {
            // A failed TryParse sets its out value to 0, so this line restores the shop's time.
            // With start "abc" and end "22", the values are the current start and 22.
            ChangeServiceTimeFrame.newStartTime = ChangeServiceTimeFrame.shopToChange.Data.serviceStartTime;
        }
        if (!int.TryParse(ipt_newEndTime.value, out ChangeServiceTimeFrame.newEndTime))
        {
            ChangeServiceTimeFrame.newEndTime = ChangeServiceTimeFrame.shopToChange.Data.serviceEndTime;
        }
        
        // Only a redraw is requested; the instruction is queued by ChangeServiceTimeFrame's
        // confirm handler.
        QuickParamMsg msg = new QuickParamMsg("RefreshCurrentShopDetailMsg");
        App.Game.GUIFrameMgr.GUIMsgMgr.SendMsg(msg);
    }
    
    public void AddOneStartTime()
    {
        var val = System.Convert.ToInt32(ipt_newStartTime.value);
        val++;
        ipt_newStartTime.value = val.ToString();
    }
    
    public void MinusOneStartTime()
    {
        var val = System.Convert.ToInt32(ipt_newStartTime.value);
        val--;
        // Clamped at zero: "0" minus one gives -1, which becomes 0. The add buttons have no upper
        // bound.
        if (val < 0)
        {
            val = 0;
        }
        ipt_newStartTime.value = val.ToString();
    }
    
    public void AddOneEndTime()
    {
        var val = System.Convert.ToInt32(ipt_newEndTime.value);
        val++;
        ipt_newEndTime.value = val.ToString();
    }
    
    public void MinusOneEndTime()
    {
        var val = System.Convert.ToInt32(ipt_newEndTime.value);
        val--;
        if (val < 0)
        {
            val = 0;
        }
        ipt_newEndTime.value = val.ToString();
    }
}
