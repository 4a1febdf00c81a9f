/*
 * Shows one cart row for a goods item: icon, name, price and count. Clicking the row records the
 * item in MarketFrame.itemInCartToModify, so the cart's add, minus and remove messages know which
 * line to act on.
 */
using UnityEngine;

public class CartItem : MonoBehaviour
{
    public UISprite icon;
    public UILabel itemName;
    public UILabel price;
    public UILabel count;


    /// <summary>
    /// The goods line this row shows, set by Initialized.
    /// </summary>
    [HideInInspector]
    public Market.goodsItem item;

    void Awake()
    {
        // A blank placeholder prefab holds no row buttons: the prefab's three, each a
        // CartItemMsgSender naming its message, are made here.
        if (GetComponentsInChildren<CartItemMsgSender>(true).Length == 0)
        {
            AddButton("removeBtn", "MarketRemoveCartItemMsg");
            AddButton("addBtn", "MarketAddCartItemCountMsg");
            AddButton("minusBtn", "MarketMinusCartItemCountMsg");
        }
    }

    void AddButton(string btnName, string msgName)
    {
        GameObject go = new GameObject(btnName);
        go.transform.parent = transform;
        CartItemMsgSender sender = go.AddComponent<CartItemMsgSender>();
        sender.item = this;
        sender.msgName = msgName;
    }

    public void Initialized(Market.goodsItem item)
    {
        icon.spriteName = "Ingredient_" + item.type;
        var ingredientCfg = App.Game.GDHolder.GetIngredientConfig(item.type);
        // Goods with no ingredient config are named from the bag item config instead.
        if (ingredientCfg != null)
        {
            itemName.text = ingredientCfg.name;
            // The GameObject is renamed after the item, which makes rows easy to tell apart in the
            // hierarchy.
            this.name = "CartItem " + ingredientCfg.name;
        }
        else
        {
            var cfgBag = App.Game.GDHolder.GetBagItemConfig(item.type);
            itemName.text = cfgBag.name;
            this.name = "CartItem " + cfgBag.name;
        }

        price.text = "$" + item.price;
        count.text = "" + item.count;

        this.item = item;
    }

    public void OnClick()
    {
        // The row keeps the item it was built with, so its count and price come from that item
        // rather than from the labels.
        MarketFrame.Instance.itemInCartToModify = item;
        Logger.LogYellow("cart item " + this.itemName.text + " clicked");
    }
}
