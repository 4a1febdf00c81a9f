/*
 * Generic click handler that sends a QuickParamMsg named msgname with msgData in its int slot.
 */
using UnityEngine;


public class QuickIntMsgItem : MonoBehaviour
{
    public string msgname = "";
    public int msgData;


    private void OnClick()
    {
		QuickParamMsg msg = new QuickParamMsg(msgname);
        msg._int = msgData;
		App.Game.GUIFrameMgr.GUIMsgMgr.SendMsg(msg);
    }
}
