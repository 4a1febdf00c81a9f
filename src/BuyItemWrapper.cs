/*
 * Redraws the buy dialog from BuyItemFrame.instance. It computes the total cost and stores it back
 * on the frame, then fills the item name, cost, icon, remaining stock and, for ingredients, the
 * shop's storage fill.
 */
using UnityEngine;

public class BuyItemWrapper : MonoBehaviour
{
	public UILabel lb_itemInfo;
    public UILabel lb_totalCost;
    public UISprite sp_icon;
    public UILabel lb_availableCount;
    public UILabel lb_maxStorage;

    public void RefreshUI()
    {
        // Nothing is drawn until the frame has an item.
        if (BuyItemFrame.instance.item == null)
            return;

        IngredientConfig cfgIngrt = App.Game.GDHolder.GetIngredientConfig(BuyItemFrame.instance.item.type);
        // Price times count, for example 12 × 3 = 36. This is the only place the frame's totalCost
        // is set.
        BuyItemFrame.instance.totalCost = BuyItemFrame.instance.item.price * BuyItemFrame.instance.countToBuy;

        bool isIngredient = BuyItemFrame.instance.item.IsIngredients();

        // Items with no ingredient config take their name from the bag item config instead.
        if (cfgIngrt != null)
        {
            lb_itemInfo.text = "[333333]购买 " + GameConfig.highLightColorCode + BuyItemFrame.instance.countToBuy + "[-]个" + cfgIngrt.name + "[-]";
        }
        else
        {
            BagItemConfig cfgBagItem = App.Game.GDHolder.GetBagItemConfig(BuyItemFrame.instance.item.type);
            lb_itemInfo.text = "[333333]购买 " + GameConfig.highLightColorCode + BuyItemFrame.instance.countToBuy + "[-]个" + cfgBagItem.name + "[-]";
        }
        
        lb_totalCost.text = "[333333]需要花费$" + GameConfig.highLightColorCode + BuyItemFrame.instance.totalCost + "[-][-]";
        sp_icon.spriteName = "Ingredient_" + BuyItemFrame.instance.item.type;

        // Stock left after this purchase, for example 10 − 3 = 7. The line is shown only for
        // ingredients.
        int left = BuyItemFrame.instance.item.count - BuyItemFrame.instance.countToBuy;
        lb_availableCount.text = isIngredient ? "[333333]可购买数量：" + left + "[-]" : "";

        // The frame looks the shop up each time it opens, before this redraw.
        PBViewShop curShop = BuyItemFrame.instance.curShop;
        int storageCnt = 0;

        // Stored quantity of this type in the target shop, or 0 when none is stored.
        foreach (PBViewShopIngedient ingrt in curShop.ingredients)
        {
            if (ingrt.type == BuyItemFrame.instance.item.type)
            {
                storageCnt = ingrt.count;
                break;
            }
        }

        // Shown as stored/capacity for ingredients, and blank otherwise.
        lb_maxStorage.text = isIngredient ? "[333333]当前店铺仓库货架容量：" + GameConfig.highLightColorCode + storageCnt + "/" + curShop.storageCapacity + "[-][-]" : "";
    }
}
