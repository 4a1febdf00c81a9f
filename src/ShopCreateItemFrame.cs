/*
 * Runs a non-modal GUIFrame that turns a requested dish into one bag item, drawing on the
 * ingredients of ShopBrowserFrame.Instance.SelectedShop. Active asks the wrapper to run RefreshUI.
 * Two registered messages either close the frame or attempt creation. Creation collects ingredient
 * ids from the dish steps, replacing semi-product steps with their own steps, and checks each id's
 * count in the shop. If any is used up, a toast names it. Otherwise each collected id is
 * decremented by one and the item is added to the bag.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopCreateItemFrame : GUIFrame
{
	public ShopCreateItemFrame(int id) : base(id) {
		this.needBlurScene = false;
		this.haveShowAnimation = false;
		this.isModal = false;
	}

	public override void Active()
	{
		base.Active();

		CallWapperFunction("RefreshUI", null);
	}


	internal override void RegisterHandlers(GUIMsgMgr mgr)
	{
		base.RegisterHandlers(mgr);
		mgr.RegisterHandler(SysUtil.StringToHash("BtnCloseShopCreateItemMsg"), HandleBtnCloseMsg);

		mgr.RegisterHandler(SysUtil.StringToHash("ShopTry2CreateItem"), HandleTry2CreateCloseMsg);

	}

	internal override void UnRegisterHandlers(GUIMsgMgr mgr)
	{
		base.UnRegisterHandlers(mgr);
		mgr.UnRegisterHandler(SysUtil.StringToHash("BtnCloseShopCreateItemMsg"), HandleBtnCloseMsg);
		mgr.UnRegisterHandler(SysUtil.StringToHash("ShopTry2CreateItem"), HandleTry2CreateCloseMsg);
	}


	void HandleBtnCloseMsg(GUIMsg msg)
	{
		if(!IsActive)
			return;

		App.Game.GUIFrameMgr.DeActive(GUIFrameID.ShopCreateItemFrame, false); 
	}


	void HandleTry2CreateCloseMsg(GUIMsg msg)
	{
		if(!IsActive)
			return;

		// The message must be a QuickParamMsg; otherwise the cast yields null and reading _int
		// throws.
		int dishType = (msg as QuickParamMsg)._int;

		// check if material are enough
		DishConfig dc = App.Game.GDHolder.GetDishConfig(dishType);
		List<int> costIngredient = new List<int>();
		bool bMaterialEnough = false;
		int lackIngredientId = 0;

		foreach(DishConfig.ProductionStep step in dc.steps)
		{
			if(step.ingredientID > 0)
			{
				// A semi-product is expanded one level into its own steps. An id used by several
				// steps appears several times and is charged once per appearance.
				if( App.Game.GDHolder.GetIngredientConfig(step.ingredientID).kind == IngredientKind.semiProduct)
				{
					DishConfig sdc = App.Game.GDHolder.GetSemiDishConfig(step.ingredientID);
					for(int i = 0; i < sdc.steps.Count; i ++)
					{
						DishConfig.ProductionStep sStep = sdc.steps[i];
						if(sStep.ingredientID > 0)
						{
							costIngredient.Add(sStep.ingredientID);

							if(this.IsIngredientUsedUp(sStep.ingredientID))
							{
								// The flag is set when an ingredient is used up. The last one
								// found is reported, and for a semi-product the semi-product's own
								// id is reported.
								bMaterialEnough = true;
								lackIngredientId = step.ingredientID;
									
							}
						}
					}

				}
				else
				{
					costIngredient.Add(step.ingredientID);

					if(IsIngredientUsedUp(step.ingredientID))
					{
						bMaterialEnough = true;
						lackIngredientId = step.ingredientID;

					}
				}

			}
		}

		if(bMaterialEnough)
		{
			IngredientConfig ir = App.Game.GDHolder.GetIngredientConfig(lackIngredientId);
			UIUtil.ShowToast("缺少原料 " + ir.name);
		}
		else
		{
			// 	消耗原料

			//		-- 半成品拆成数量
			foreach(int id in costIngredient)
			{ 
				CostIngredient(id);
			}


			//	加入背包
			int bagItemId = App.Game.GDHolder.GetBagItemIdByParam(dishType);
			DataSysUser dsu = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
			dsu.viewUser.myCharacter.AddItemInBag(bagItemId, 1);

			UIUtil.ShowToast("做好了1个 " + dc.name);



		}
	}

	/// <summary>
	/// Returns true only when the id is found in the shop list with a count of zero or less, and
	/// clamps that count to 0. An absent id counts as available, and one fixed id is always treated
	/// as available.
	/// </summary>
	private bool IsIngredientUsedUp(int ingredientID)
	{
		if(ingredientID == 32038)
		{
			return false;
		}

		bool bIsUsedUp = false;
		for(int i = 0; i < ShopBrowserFrame.Instance.SelectedShop.ingredients.Count; i ++)
		{	
			PBViewShopIngedient item = ShopBrowserFrame.Instance.SelectedShop.ingredients[i];
			if(item.type == ingredientID)
			{
				if(item.count <= 0)
				{
					item.count = 0;
					bIsUsedUp = true;
				}
				break;
			}
		}

		return bIsUsedUp;
	}

	/// <summary>
	/// Decrements only the first matching entry. An absent id, or the fixed id excluded above, is
	/// left unchanged.
	/// </summary>
	private void CostIngredient(int ingredientID)
	{
		if(ingredientID == 32038)
		{
			return;
		}

		for(int i = 0; i < ShopBrowserFrame.Instance.SelectedShop.ingredients.Count; i ++)
		{	
			PBViewShopIngedient item = ShopBrowserFrame.Instance.SelectedShop.ingredients[i];
			if(item.type == ingredientID)
			{
                item.count --;
				return;
			}
		}
	}

}
