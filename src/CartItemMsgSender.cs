/*
 * On click, stores this row's cart item on the phone frame or the market frame, then sends a
 * payload-free QuickParamMsg named by msgName.
 */
using UnityEngine;

public class CartItemMsgSender : MonoBehaviour
{
    public CartItem item;
    public string msgName;

    void OnClick()
    {
        // The phone frame takes precedence when it is active; otherwise the market frame receives
        // the item.
        if(App.Game.GUIFrameMgr.IsActive(GUIFrameID.PhoneFrame))
        {
            PhoneFrame.Instance.itemInCartToModify = this.item.item;
        }
        else
        {
            MarketFrame.Instance.itemInCartToModify = this.item.item;
        }
        QuickParamMsg msg = new QuickParamMsg(msgName);

        App.Game.GUIFrameMgr.GUIMsgMgr.SendMsg(msg);
    }
}
