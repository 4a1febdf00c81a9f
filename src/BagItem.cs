using UnityEngine;

/// <summary>
/// Bag list entry: icon, name and count of one bag item; a click posts the item's config id under
/// the bag click message.
/// </summary>
public class BagItem : MonoBehaviour
{
    public UISprite icon;
    public UILabel itemName;
    public UILabel count;
    public int itemId;

    public void Initialize(int bagItemCfgId, int count)
    {
        this.itemId = bagItemCfgId;
        icon.spriteName = "Ingredient_" + bagItemCfgId;
        BagItemConfig cfg = App.Game.GDHolder.GetBagItemConfig(bagItemCfgId);
        if (cfg != null)
        {
            this.itemName.text = cfg.name;
            this.gameObject.name = cfg.name;
        }
        this.count.text = "X" + count;
    }

    public void Initialized(PBViewBagItem item)
    {
        Initialize(item.itemID, item.count);
    }

    void OnClick()
    {
        QuickParamMsg msg = new QuickParamMsg("BagClickItemMsg");
        msg._int = this.itemId;
        App.Game.GUIFrameMgr.GUIMsgMgr.SendMsg(msg);
    }
}
