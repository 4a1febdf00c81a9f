/*
 * Forwards a click on this button to the GUI message manager as a message named BtnShowBoxesMsg.
 */
using UnityEngine;

public class BtnShowBoxes : MonoBehaviour {


    void OnClick()
    {
        BtnReturnMsg msg = new BtnReturnMsg("BtnShowBoxesMsg");
        App.Game.GUIFrameMgr.GUIMsgMgr.SendMsg(msg);
    }
}
