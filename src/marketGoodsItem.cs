/*
 * Market goods row. Initialized shows an item by type, with the name taken from the ingredient
 * config or, if there is none, from the bag item config. The count shown is what remains after
 * subtracting the amount already in the cart. A click advances the newbie guide if it is running,
 * hands the item and cart count to the buy frame, and sends MarketClickItemMsg with the type.
 */
using UnityEngine;

public class marketGoodsItem : MonoBehaviour
{
    public UISprite icon;
    public UILabel itemName;
    public UILabel price;
    public UILabel count;

    private Market.goodsItem item;
    private int countInCart;

    public void Initialized(Market.goodsItem item, int countInCart = 0)
    {
        icon.spriteName = "Ingredient_" + item.type;
        IngredientConfig cfg = App.Game.GDHolder.GetIngredientConfig(item.type);

        if (cfg != null)
        {
            this.itemName.text = cfg.name;
            this.gameObject.name = cfg.name;
        }
        else
        {
            BagItemConfig bic = App.Game.GDHolder.GetBagItemConfig(item.type);
            this.itemName.text = bic.name;
            this.gameObject.name = bic.name;
        }

        this.price.text = "$" + item.price;
        // For example, 10 in stock with 3 in the cart shows X7.
        this.count.text = "X" + (item.count - countInCart);

        this.item = item;
        this.countInCart = countInCart;
    }

    private void OnClick()
    {
        if(App.Game.NewbieGuideMgr.IsDoingGuide)
        {
            App.Game.NewbieGuideMgr.NextStep();
        }

        BuyItemFrame.instance.item = this.item;
        BuyItemFrame.instance.countToBuy = this.countInCart;
        QuickParamMsg msg = new QuickParamMsg("MarketClickItemMsg");
        msg._int = this.item.type;
        App.Game.GUIFrameMgr.GUIMsgMgr.SendMsg(msg);
    }
}
