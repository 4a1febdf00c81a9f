/*
 * Draws the state of ChangePriceFrame.instance. RefreshUI resets newPrice to the dish's current
 * price each time the frame activates, so steps that were never confirmed are dropped.
 * RefreshNewPrice redraws only the new-price label, with a scale tween.
 */
using UnityEngine;

public class ChangePriceWrapper : MonoBehaviour {

	public UILabel lb_currentPrice;
	public UILabel lb_newPrice;
	public UISprite sp_icon;

	public void RefreshUI()
	{
		// With no dish set, the labels keep their previous text and newPrice is not reset.
		if (ChangePriceFrame.instance.item == null)
			return;

		ChangePriceFrame.instance.newPrice = ChangePriceFrame.instance.item.price;
		lb_currentPrice.text = "" + ChangePriceFrame.instance.item.name + " 当前价格 $" + ChangePriceFrame.instance.item.price;
        lb_newPrice.text = "$" + ChangePriceFrame.instance.newPrice;
		// The icon sprite name is built from the dish type, for example type 12 gives "Dish_12".
		sp_icon.spriteName = "Dish_" + ChangePriceFrame.instance.item.type;

        DataSysUser userSys = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
        DishConfig dishCfg = App.Game.GDHolder.GetDishConfig(ChangePriceFrame.instance.item.type);

        // The base price is only written to the log and changes nothing on screen.
        int basePrice = userSys.GetDishBasePrice(dishCfg);
        Logger.Log(ChangePriceFrame.instance.item.name + " 基准价格 " + basePrice);
		
	}

	public void RefreshNewPrice()
	{
		lb_newPrice.text = "$" + ChangePriceFrame.instance.newPrice;
        UIUtil.DoTweenScale(lb_newPrice.gameObject, 1.5f, 1.0f);
	}
}
