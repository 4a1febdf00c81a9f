/*
 * Opens the battle price list by sending a BtnBattlePriceListMsg GUI message on click, unless a UI
 * element other than the UI root is under the pointer or an exclusive guide step is active.
 */
using UnityEngine;

public class menuOnDesk : MonoBehaviour
{
    void OnMouseUpAsButton()
    {
        // Avoid click through the UI
        if(null != UICamera.hoveredObject && null == UICamera.hoveredObject.GetComponent<UIRoot>())
            return;

		if (App.Game.NewbieGuideMgr.IsDongGuideOfExclusiveClick) {
			return;
		}

        QuickParamMsg priceListMsg = new QuickParamMsg("BtnBattlePriceListMsg");
        App.Game.GUIFrameMgr.GUIMsgMgr.SendMsg(priceListMsg);
    }
}
