/*
 * Save slot button. Refresh shows the stored name for slot 1, 2 or 3 and marks the slot saved most
 * recently according to PlayerPrefs. A click sends StartGameSlotMsg with the slot ID.
 */
using UnityEngine;


public class SaveSlotItem : MonoBehaviour
{
    public UILabel slotName;
    public UISprite latest;
    public int slotID;

    public void Refresh()
    {
        string str = "";
        if(this.slotID == 1)
        {
            str = SaveLoadMgr.slotName1;
        }
        if (this.slotID == 2)
        {
            str = SaveLoadMgr.slotName2;
        }
        if (this.slotID == 3)
        {
            str = SaveLoadMgr.slotName3;
        }

        // Names of two characters or fewer count as empty and show the fixed blank-slot text; any
        // other slot ID keeps the empty string and also ends up here.
        if(str.Length <= 2)
        {
            str = "空白存档";
        }
        this.slotName.text = str;

        if(PlayerPrefs.GetInt("latestSaveSlot", 0) == this.slotID)
        {
            latest.enabled = true;
        }
        else
        {
            latest.enabled = false;
        }
    }

    // when slot clicked
    void OnClick()
    {
		QuickParamMsg msg = new QuickParamMsg("StartGameSlotMsg");
        msg._int = this.slotID;
		App.Game.GUIFrameMgr.GUIMsgMgr.SendMsg(msg);
    }
}
