/*
 * Models one ingredient source placed in a battle. In daily battles, Initialize copies its stock
 * from the current shop's ingredient list; every battle spawns an IngredientComp at its slot. Each
 * use of a stocked kind lowers the shared shop count. At zero, the game pauses to offer an
 * emergency restock paid as debt, or the player learns the ingredient is out of season.
 */
using UnityEngine;

public class Ingredient {
	/// <summary>
	/// Ingredient kinds (IngredientConfig.kind) beyond those IngredientKind names: disposable
	/// goods, which the encyclopedia leaves out.
	/// </summary>
	public enum IngredientCategory {
		dispose = 5,
	}

	public delegate void RunHandler(Ingredient ing);
	public event RunHandler OnIngredientUsed;
	
	protected IngredientConfig config;
	protected IngredientComp comp;
	protected static GameObject prefab;
	protected int count;
	/// <summary>
	/// Shop stock record matched by ingredient id; set only in daily battles, and
	/// OnDeliveryComplete reads its count.
	/// </summary>
	protected PBViewShopIngedient ving;

	public void Initialize(IngredientConfig conf, int slotID)
	{
		config = conf;
		
		// Other battle types leave count at 0 and no stock record.
		if (BattleState.currentBattleType == BattleState.BattleType.BattleType_Daily || 
            BattleState.currentBattleType == BattleState.BattleType.BattleType_Daily_ReEnter) 
		{
			for (int i = 0; i < BattleMgr.Instance.CurrentShop.ingredients.Count; ++i) 
			{
				PBViewShopIngedient ving = BattleMgr.Instance.CurrentShop.ingredients [i];
				if (ving.type == config.id) 
				{
					this.ving = ving;
					count = ving.count;
					break;
				}
			}
		
		} 		

		CreateComp(slotID);
		
		BattleState.Instance.MyStatics.AddIngredientStatics(this);
	}
	
	protected virtual void CreateComp(int slotID)
	{

		if(config == null)
		{
			Logger.LogError("config is NULL!");
			return;
		}

		if (prefab == null) {
			prefab = App.ResourceMgr.LoadRes("Prefab/Ingredients/Ingredient_prefab2D") as GameObject;
		}
		if (prefab != null) {
			Transform slot = null;
			// Kind 0 finds the slot by ingredient id, other kinds by kind; both at level 1.
			if (config.kind == 0) {
				slot = LevelInfo.FindIngredientSlot(config.id, 1, slotID);
			} else {
				slot = LevelInfo.FindCustomIngredientSlot(config.kind, 1, slotID);
			}
			
			GameObject inst = (GameObject)GameObject.Instantiate(prefab);
			inst.name = this.Name;
			comp = inst.GetComponent<IngredientComp>();
			comp.Owner = this;
			comp.InitSprite();
			if (slot != null) {
				// Parenting, zeroing and unparenting puts the object at the slot's world position
				// without tying it to the slot.
				inst.transform.parent = slot;
				inst.transform.localPosition = Vector3.zero;
				inst.transform.parent = null;
				comp.Show = true;
			} else {
				Logger.LogError("cannot find slot "+slotID+" for "+config.name);
			}
		}
	}
	//摆放食材成功
	public void OnSuccessfullyUsed(){
		OnIngredientUsed(this);
		// Only these kinds consume shop stock.
		if (config.kind == IngredientKind.meat 
		    || config.kind == IngredientKind.vegetbale 
		    || config.kind == IngredientKind.seasoning)
		{
			if(BattleState.currentBattleType == BattleState.BattleType.BattleType_Daily || 
	           BattleState.currentBattleType == BattleState.BattleType.BattleType_Daily_ReEnter) 
			{
				bool ingreUseUpFlag = false;
				for (int i = 0; i < BattleMgr.Instance.CurrentShop.ingredients.Count; ++i) {
					PBViewShopIngedient ving = BattleMgr.Instance.CurrentShop.ingredients [i];
					if (ving.type == config.id) {
							ving.count--;
							// Stock is clamped at zero, and reaching it triggers the prompt below.
							if(ving.count <= 0){
								ving.count = 0;
							ingreUseUpFlag = true;
							}
						Comp.RefreshCount(ving.count);
						break;
					}
				}
				if(ingreUseUpFlag) 
				{
					bool ingreNotExpired = false;
					// A restock is offered only if the current world effect lists this ingredient
					// as available.
					foreach(int expireIngredientID in App.Game.World.currentWorldEffect.availableIngredients){
						if(expireIngredientID == config.id){
							ingreNotExpired = true;
						}
					}
					if(ingreNotExpired){
						BattleState state = App.Game.GameStateMgr.ActiveState as BattleState;
						if (state != null)
                        {
                            state.PauseGame(true);
                        }

						UIUtil.ShowCommonDialog("原料:"+config.name+"用完了，需要紧急补货", BuyMoreIngredient);
					}
					else{
						UIUtil.ShowCommonDialog("原料:"+config.name+"用完了，由于已经过季无法补货", BuyMoreIngredientCompleted);
					}
				}
			}	
		}
	}
	//补货显示进度条
	private void BuyMoreIngredient(){
		// If the debt list already has this ingredient, its entry grows by 10. Either way, stock
		// grows by storageCapacity and both debts by price times 10. Example: price 3 and capacity
		// 50 add 50 items and 30 to each debt. The game resumes at once.
		int flag_debt = 0;
		bool msgSendFlag = false;
		int tempMaxIngredientCount = BattleMgr.Instance.CurrentShop.storageCapacity;
		
		for(flag_debt = 0; flag_debt < BattleMgr.Instance.CurrentShop.ingredientsBoughtWithDebt.Count; ++flag_debt)
		{
			PBViewShopIngedient vingRestock = BattleMgr.Instance.CurrentShop.ingredientsBoughtWithDebt[flag_debt];
			if( vingRestock.type == config.id){
				msgSendFlag = true;
				vingRestock.count = vingRestock.count + 10;
				
				foreach(PBViewShopIngedient ving in BattleMgr.Instance.CurrentShop.ingredients){
					if(ving.type == vingRestock.type){
						ving.count = ving.count + tempMaxIngredientCount;

						BattleMgr.Instance.CurrentShop.lastDayDebt  += config.price * 10;
						BattleMgr.Instance.CurrentShop.thisMonthDebt  += config.price * 10;
					}
				}
				break;
			}
		}
		if(!msgSendFlag ){
			PBViewShopIngedient vingRestock = new PBViewShopIngedient();
			vingRestock.type = config.id;
			vingRestock.level = 1; 
			vingRestock.count = tempMaxIngredientCount;
			foreach(PBViewShopIngedient ving in BattleMgr.Instance.CurrentShop.ingredients){
				if(ving.type == vingRestock.type){
					ving.count = ving.count + tempMaxIngredientCount;
					
					BattleMgr.Instance.CurrentShop.lastDayDebt  += config.price * 10;
					BattleMgr.Instance.CurrentShop.thisMonthDebt  += config.price * 10;
				}
			}
		}
		comp.ShowPBar();
		UIUtil.ShowToast("原料:"+config.name+"X"+tempMaxIngredientCount+" 正在配送，请随后付账单");
		BuyMoreIngredientCompleted();
	}
	
	//恢复游戏运行
	private void BuyMoreIngredientCompleted(){
		BattleState state = App.Game.GameStateMgr.ActiveState as BattleState;
		if (state != null)
		{
			state.PauseGame(false);
		}
	}
	//配送完成
	public void OnDeliveryComplete(){
		// Syncs count and the displayed number with the shop stock record.
		count = ving.count;
		comp.RefreshCount(count);
	}
	#region property
	public IngredientConfig Config 
	{
		get { return config; }
	}
	
	public IngredientComp Comp
	{
		get {return comp;}
		set {comp = value;}
	}
	
	public int Count
	{
		get {return count;}
	}
	

	
	public string Name {
		get {return config.name;}
	}
	#endregion
}
