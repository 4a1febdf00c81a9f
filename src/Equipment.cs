/*
 * Models one piece of kitchen equipment in a battle and drives its cooking. Initialize registers
 * it and spawns an EquipmentComp view. An ingredient dropped on idle equipment starts a Production
 * holding every candidate dish, and later ingredients narrow that list. Auto-producing equipment
 * starts instead from a click or a matching ingredient. curProduction is the shared state: it is
 * non-null while cooking, and each finish path turns it into Dish or semi-product objects in free
 * output slots, clears it and tells the view. Equipment is a plain class, so something outside
 * must call Update each frame.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Equipment {
	public delegate void RunHandler();
	public delegate void RunHandlerWith(Equipment e);

	/// <summary>
	/// Raised by ProductFailed after the view switches to the failed sprite.
	/// </summary>
	public event RunHandler OnProductBurned;
	/// <summary>
	/// Raised from OnStartProduction each time a production begins here.
	/// </summary>
	public event RunHandlerWith OnEquipmentUsed;

	EquipmentConfig config;
	EquipmentComp comp;
	
	/// <summary>
	/// Null while idle; start paths check it, and finishing or ClearProduct reset it.
	/// </summary>
	Production curProduction;

	/// <summary>
	/// Built by CreateProductInNoTime and reused on later drags until ClearProductInNoTime drops
	/// it.
	/// </summary>
	Dish dishReadyForServe;

	int slotId;
	int level;
	ObjectLevelConfig levelConfig;

	int outputInSelf;// 在自身上制作的产物数量，例如微波炉在自身上转的速冻
	
	public void Initialize(EquipmentConfig config, int level, int index)
	{
		// config and level must be set before CreateComp, which names the object from config and
		// finds the slot by id and level.
		this.config = config;
		this.level = level;
		slotId = index;
		BattleMgr.Instance.LocalPlayer().AddEquipment(this);
		CreateComp(slotId);
		curProduction = null;
		
		BattleState.Instance.MyStatics.AddEquipmentStatics(this);
		BattleState.Instance.MyStatics.AddEquipUseStatics(this);
		
		// Loaded last; InstanceCount and OutputCount read it, so they are usable only after
		// Initialize.
		levelConfig = App.Game.GDHolder.GetObjectLevelConfig(this.config.id, this.level);
		
	}
	
	void CreateComp(int slotID)
	{
		// The prefab is chosen by equipment id; if it is missing, comp stays null and the error is
		// only logged.
		GameObject obj = Resources.Load ("Prefab/Equipments/Equip_"+config.id) as GameObject;
		if (obj!=null) {
			GameObject inst = (GameObject)GameObject.Instantiate(obj);
			comp = inst.GetComponent<EquipmentComp>();
			comp.gameObject.name = this.Name+slotID;
			// Owner is assigned right after instantiation, before Unity runs the component's
			// Start, which reads it.
			comp.Owner = this;
			BoxCollider coll = inst.GetComponent<BoxCollider>();
			if (config.id == GameConfig.EquipmentId_IceMaker){
				// With its collider disabled, the ice maker receives no mouse events.
				coll.enabled = false;
			}
			Transform slot = LevelInfo.FindEquipmentSlot(config.id, level, slotID);
			if (slot != null) {
				comp.transform.parent = slot;
				comp.transform.localPosition = Vector3.zero;
				comp.transform.localRotation = Quaternion.identity;
				comp.transform.localScale = new Vector3(1,1,1);
				
				if (config.id == GameConfig.EquipmentId_Blender){
					// Placing a blender also turns on a background tray sprite, if that object
					// exists.
					GameObject tray = GameObject.Find("Background/deco/tray2");
					if (tray != null){
						tray.GetComponent<SpriteRenderer>().enabled = true;
					}
				}
			}
			else {
				Logger.LogError("cannot find slot "+slotID+" for "+config.name);
			}
		} else {
			Logger.LogError("cannot find prefab for equipment "+config.name);
		}
	}

	/// <summary>
	/// Returns whether a production began, refusing while one runs. With an empty ingredient list,
	/// only ingredientID 0 starts a production, always on the first dish. Otherwise the
	/// ingredient's position in autoProductIngredients picks the dish at the same position in
	/// dishIDs.
	/// </summary>
	public bool StartAutoProduct(int ingredientID = 0)
	{
		if (curProduction != null) {
			return false;
		}

		if (Config != null && Config.bAutoProductDish) {
			if (Config.autoProductIngredients.Count == 0) {
				
				if (ingredientID == 0) {
					DishConfig dc = App.Game.GDHolder.GetDishConfig (Config.dishIDs[0]);
					if (dc != null) {
						// Production starts at step entry index 1 of the dish.
						DishConfig.ProductionStep ps = dc.steps[1];
						List<DishConfig> dishes = new List<DishConfig>();
						dishes.Add(dc);
						curProduction = new Production();
						curProduction.Initialize(dishes, ps, this);
						OnStartProduction();
						return true;
					}
				}
			}
			else if (ingredientID > 0 && config.autoProductIngredients.Contains(ingredientID)) {
				// Example: autoProductIngredients [a, b] with ingredientID b leaves i at 1, so
				// dishIDs[1] is cooked.
				int i = 0;
				for (i = 0; i<config.autoProductIngredients.Count; i++) {
					if (config.autoProductIngredients[i] == ingredientID) 
						break;
				}
				DishConfig dc = App.Game.GDHolder.GetDishConfig (Config.dishIDs[i]);
				if (dc != null) {
					DishConfig.ProductionStep ps = dc.steps[1];
					List<DishConfig> dishes = new List<DishConfig>();
					dishes.Add(dc);
					curProduction = new Production();
					curProduction.Initialize(dishes, ps, this);
					OnStartProduction();
					return true;
				}
			}

		}
		
		return false;
	}
	
	/// <summary>
	/// Non-auto equipment builds a step of order 1 that pairs this ingredient with this equipment.
	/// Every dish that begins that way becomes a candidate in the new Production.
	/// </summary>
	protected bool StartProductionByIngredient(IngredientComp ingr) 
	{
		if (config.bAutoProductDish) {
			return StartAutoProduct(ingr.Owner.Config.id);

		} else {
			DishConfig.ProductionStep ps = new DishConfig.ProductionStep();
			ps.order = 1;
			ps.ingredientID = ingr.Owner.Config.id;
			ps.equipmentID = config.id;
			List<DishConfig> dishes = App.Game.GDHolder.GetDishesConfByStep(ps);
			
			if(dishes.Count > 0) {
				curProduction = new Production();
				curProduction.Initialize(dishes, ps, this);
				string combination = curProduction.GetUsedIngredientsCombination();
				comp.SetSemiProductionSprite(combination, false);
				
				CurProduction.Update();

				OnStartProduction();
				
				Logger.LogBattle("start new production with "+ingr.Owner.Name+" in "+this.Name);

				return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// Requires a current production. The step order is the current index plus one, and the
	/// production keeps only the candidates that accept this ingredient there.
	/// </summary>
	protected bool ContinueProductionByIngredient(IngredientComp ingr) 
	{
		DishConfig.ProductionStep ps = new DishConfig.ProductionStep();
		ps.ingredientID = ingr.Owner.Config.id;
		ps.order = curProduction.curStepIdx + 1;
		if (curProduction.RefreshPossibleDishes(ps)) {
			Logger.LogBattle("continue production with "+ingr.Owner.Name);
			string combination = curProduction.GetUsedIngredientsCombination();
			comp.SetSemiProductionSprite(combination, false);
			
			// When one candidate is left and it is not completed by dragging into a container, the
			// production finishes if this was its last step. Example: order 2 on a dish with three
			// step entries.
			if (curProduction.possibleDishes.Count == 1) {
				DishConfig dc = curProduction.possibleDishes[0];
				if (dc.bDragIntoContainerToComplete == false)
				{
					if (dc.steps.Count == ps.order + 1)
					{
						// With no free slot, FinishCurrentProduction only shows a toast, and the
						// production stays.
						SceneSlot slot = BattleMgr.Instance.CurLevelInfo.FindEmptyOutputSlotByEquip(this);
						FinishCurrentProduction (slot);
					}
				}
			}
			
			// Checked again because a successful finish above set curProduction to null.
			if (curProduction != null)
				CurProduction.Update();

			bool bFailed1 = (this.config.id == 21003) && (ingr.Owner.Config.id == 31004);
			bool bFailed2 = (this.config.id == 21003) && (ingr.Owner.Config.id == 31003);
			// The && limits the guide check to these two equipment and ingredient id pairs.
			if( (bFailed1 || bFailed2) 
			   && NewbieGuideMgr.CheckNewbieGuide(ingr.gameObject.name)){
				Logger.LogNewbieGuide("ng step continue dish done!");
			}
			

			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// Non-ingredients are refused; idle equipment starts a production, and busy equipment
	/// continues its current one.
	/// </summary>
	public bool PutIngredientIntoSelf(DraggableObj obj)
	{
		// 在自身设备上放置物体
		if (config.bOutputInSelf && CountOfOutputInSelf > 0) {
			return false;
		}

		IngredientComp ingr = obj.GetComponent<IngredientComp>();
		if (ingr != null && ingr.Owner != null) {
			if (curProduction == null) {
				return StartProductionByIngredient(ingr);
			} else {
				return ContinueProductionByIngredient(ingr);
			}
		}
		
		return false;
	}
	
	public void FinishAutoProduction()
	{
		FinishCurrentAutoProduction();
	}

	/// <summary>
	/// Requires a current production. Succeeds only when some candidate can be served now, and
	/// finishes with that dish.
	/// </summary>
	public bool TryFinishCurrentProduction(SceneSlot slot)
	{
		DishConfig dc = curProduction.GetPossibleDishCanServe();

		if (dc == null)
		{
			// current production cannot be completed.
			return false;
		}

		FinishCurrentProduction(slot, dc);

		if (dc.id == 51005
		    && NewbieGuideMgr.CheckNewbieGuide(comp.gameObject.name)){
			Logger.LogNewbieGuide("ng step complete dish done!");
		}
		return true;
	}

	/// <summary>
	/// Returns the servable candidate's dish id, or Type_WRONG cast to int when none is ready.
	/// </summary>
	public int GetCurrentProductionPossibleDishType()
	{
		int type = (int)Dish.DishType.Type_WRONG;

		DishConfig dc = curProduction.GetPossibleDishCanServe();
		if (dc != null)
		{
			type = dc.id;
		}
		
		return type;
	}
	
	/// <summary>
	/// dc defaults to the production's own config. StopCooking runs before the Dish is built from
	/// the production.
	/// </summary>
	protected void FinishCurrentProduction(SceneSlot slot, DishConfig dc = null)
	{
		if (slot != null) {

			if (dc == null)
				dc = curProduction.Config;

			if (dc == null) {
				Logger.LogError("FinishCurrentProduction failed, DishConfig is NULL!");
				return;
			}

			curProduction.StopCooking();
			
			Dish dish = new Dish();
			dish.FinishByProduction(curProduction, slot, dc);

			
			curProduction = null;
			
			OnFinishCurrentProduction();
			
			Logger.LogBattle("finish cook "+dc.name);

		} else {
			UIUtil.ShowToast(App.StringResCtrl.GetMutiText("battle_text_10"));
			Logger.LogBattle("no slot available for now, try later");
		}
	}

	/// <summary>
	/// Emits OutputCount items, each into the next free output slot; when none is free, that item
	/// is logged and not produced. Semi products become ingredient objects of
	/// ingredientForSemiProduct, and other items become Dishes.
	/// </summary>
	protected void FinishCurrentAutoProduction()
	{
		// 自动类的设备产出全部当前的物品数量
		curProduction.StopCooking();

		bool bCreateSemi = CurProduction.Config.bSemiProduct;
		for (int i=0; i<OutputCount; i++)
		{
			SceneSlot slot = BattleMgr.Instance.CurLevelInfo.FindEmptyOutputSlotByEquip(this);
			if (slot != null) {
				if (bCreateSemi) {
					SemiProductIngredient spi = new SemiProductIngredient();
					spi.equipment = this;

					IngredientConfig ingrConfig = App.Game.GDHolder.GetIngredientConfig(CurProduction.Config.ingredientForSemiProduct);
					spi.Initialize(ingrConfig, slot.slotID);
					spi.slot = slot;
					// The slot is marked taken before the loop searches for the next free slot.
					spi.slot.bTaken = true;

					if (config.bOutputInSelf) {
						// PutIngredientIntoSelf refuses ingredients while this count is above
						// zero.
						CountOfOutputInSelf++;
					}
					// 新手引导-半成品到格子中了
					if ((spi.Config.id == 33001) && (
							   (App.Game.NewbieGuideMgr.CurrentNewbieGuideGid == 52006
						    	&& App.Game.NewbieGuideMgr.ActiveIndex == 4)
					        || (App.Game.NewbieGuideMgr.CurrentNewbieGuideGid == 52011
					            && App.Game.NewbieGuideMgr.ActiveIndex == 4))){
						App.Game.NewbieGuideMgr.NextStep();
						Logger.LogNewbieGuide("红茶茶底做好了");
						
					}
				}
				else {
					Dish dish = new Dish();
					dish.FinishByProduction(curProduction, slot, curProduction.Config);
				}
			} else {
				Logger.Log("没有空闲的OutPutSlot");
			}
		}

		if (Config.bMainQueue) {
			App.SndMgr.Play("snd_mainQueue_ready", false, 1.0f, false);
		}
		
		// Logged before curProduction is cleared, because the name is read from it.
		Logger.LogBattle("finish cook "+curProduction.Config.name);
		curProduction = null;
		OnFinishCurrentProduction();
	}

	protected void OnFinishCurrentProduction()
	{
		comp.OnFinishCurrentProduction();
	}
	
	protected void OnStartProduction()
	{
		comp.OnStartProduction();
		if (OnEquipmentUsed != null) {
			OnEquipmentUsed(this);
		}
	}
	
	/// <summary>
	/// While a guide restricts dragging, only the guide's drag start or destination object may act.
	/// The dish is created once at the equipment's position and set as the object being dragged.
	/// </summary>
	public void CreateProductInNoTime()
	{
		if (App.Game.NewbieGuideMgr.IsDongGuideOfExclusiveDrag) {
			if (App.Game.NewbieGuideMgr.ActiveNewbieGuide.DragDestObject != this.comp.gameObject
			    && App.Game.NewbieGuideMgr.ActiveNewbieGuide.DragStartObject != this.comp.gameObject) {
				return;
			}
		}
		DishConfig dc = App.Game.GDHolder.GetDishConfig(Config.dishIDs[0]);
		if (dc!=null) {
			if (dishReadyForServe == null) {
				dishReadyForServe = new Dish();
				dishReadyForServe.CompleteInNoTime(dc, comp.transform.position);
				dishReadyForServe.finalEquipment = this;
			}
			(App.Game.LogicSceneMgr.OperationMgr as BattleOperationMgr).ObjDragging = dishReadyForServe.Comp;
		}
	}
	
	public void ClearProductInNoTime()
	{
		if (dishReadyForServe != null) {
			dishReadyForServe = null;
		}
	}
	
	/// <summary>
	/// Requires a current production. It stays, showing its first ingredient's failed sprite, until
	/// ClearProduct discards it.
	/// </summary>
	public void ProductFailed()
	{
		comp.HidePBar();
		string stuff = curProduction.GetFirstUsedIngredient();
		comp.SetSemiProductionSprite(stuff, true);
		if (OnProductBurned != null) {
			OnProductBurned();
		}
	}
	
	public void ClearProduct()
	{
		BattleState.Instance.MyStatics.OnDishDiscarded();
		curProduction = null;
		// An empty id hides the semi-product sprite.
		comp.SetSemiProductionSprite("");
	}

	public void Update()
	{
		if (curProduction != null) {
			curProduction.Update();
		}
	}
	
	#region property
	public EquipmentConfig Config
	{
		get { return config; }
	}

	public ObjectLevelConfig LevelConfig
	{
		get { return levelConfig; }
	}
	
	public EquipmentComp Comp
	{
		get { return comp; }
	}
	
	public string Name 
	{
		get { return config.name; }
	}

	public int Level
	{
		get { return level; }
	}
	
	public int SlotID
	{
		get {return slotId;}
	}
	
	public int InstanceCount
	{
		get{
			return LevelConfig.objectCount;
		}
	}
	
	public int OutputCount
	{
		get {
			return LevelConfig.outputCount;
		}
	}
	
	public Production CurProduction
	{
		get {return curProduction;}
	}

	// 在自身上制作的产物数量
	public int CountOfOutputInSelf
	{
		get {
			return outputInSelf;
		}
		set {
			outputInSelf = value;
		}
	}
	#endregion
}
