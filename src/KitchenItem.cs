/*
 * Row for one kitchen object. Init fills the labels and looks up the config for the next level. A
 * click sends an upgrade request only when that config exists.
 */
using UnityEngine;

public class KitchenItem : MonoBehaviour
{
    public UILabel itemName;
    public UILabel level;
    public UILabel upgrade;

    private int itemId;
    private int itemLevel;
    private ObjectLevelConfig nextLevelConfig;


    public void Init(string name, int level, int type)
    {
        this.itemName.text = name;
        this.level.text = "LV." + level;
        this.itemLevel = level;
        this.itemId = type;

        // A null result means there is no next level; the upgrade label is hidden and OnClick uses
        // this same field to refuse the upgrade.
        nextLevelConfig = App.Game.GDHolder.GetObjectLevelConfig(type, level + 1);
 
        if(nextLevelConfig == null)
        {
            upgrade.gameObject.SetActive(false);
        }
        else
        {
            upgrade.text = "升级";
        }
    }

    private void OnClick()
    {
        if(nextLevelConfig != null)
        {
			QuickParamMsg msg = new QuickParamMsg("BtnUpgradeKitchenItemMsg");
            msg._int = this.itemId;
            // The message carries the object type in the int slot, the current level in the float
            // slot and the displayed name in the string slot.
            msg._float = this.itemLevel;
            msg._string = this.itemName.text;
			App.Game.GUIFrameMgr.GUIMsgMgr.SendMsg(msg);
        }
        else
        {
            Logger.LogYellow(this.itemName.text + " reaches max level");
        }
    }
}
