/*
 * Click handler for a command row: unless disabled, it sends a QuickParamMsg carrying cmdID, with
 * the message name chosen by context.
 */
using UnityEngine;

public class InteractCmdItem : MonoBehaviour
{
    public UILabel cmdName;
    public int cmdID;

    public bool bAvailable = true;
    public bool bChatAnswer = false;


    private void OnClick()
    {
        if(!bAvailable)
        {
            return;
        }

        // Later checks override earlier ones, so an active ShopBrowserFrame wins even when
        // bChatAnswer is set.
        string msgName = "DatingDoCmdMsg";

        if(bChatAnswer)
        {
            msgName = "ChatAnswerMsg";
        }
        if(App.Game.GUIFrameMgr.IsActive(GUIFrameID.ShopBrowserFrame))
        {
            msgName = "DoShopAdvertiseMsg";
        }

		QuickParamMsg msg = new QuickParamMsg(msgName);
		msg._int = cmdID;
        
		App.Game.GUIFrameMgr.GUIMsgMgr.SendMsg(msg);      
    }
}
