/*
 * Generic click handler that sends a QuickParamMsg named msgname with no payload.
 */
using UnityEngine;


public class QuickMsgItem : MonoBehaviour
{
    public string msgname = "";


    private void OnClick()
    {
		QuickParamMsg msg = new QuickParamMsg(msgname);
		App.Game.GUIFrameMgr.GUIMsgMgr.SendMsg(msg);    
    }
}
