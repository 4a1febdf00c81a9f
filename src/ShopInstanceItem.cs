/*
 * On click, passes this row's instance name and the first matching status from the selected shop's
 * history to the detail frame, then opens that frame.
 */
using UnityEngine;

public class ShopInstanceItem : MonoBehaviour
{

    public UILabel instanceName;
    public UILabel stars;


    void OnClick()
    {
        ShopInstanceDetailFrame.Instance.instanceName = instanceName.text;
        foreach (ShopInstanceStatus status in ShopBrowserFrame.Instance.SelectedShop.instanceHistory)
        {
            // If no status matches, the detail frame keeps whatever status it already had.
            if (status.instanceName == instanceName.text)
            {
                ShopInstanceDetailFrame.Instance.instanceStatus = status;
                break;
            }
        }

        App.Game.GUIFrameMgr.Active(GUIFrameID.ShopInstanceDetailFrame);
    }

}
