/*
 * Drives the city block view. Two static fields hold the block being shown and the selected
 * building id, with -1 meaning no building. UI messages reach the frame through the handlers it
 * registers, and most of them are ignored while the frame is inactive. Building actions open
 * shopping, dating or new-shop flows. Mode switches fade to a dark screen and, after a 0.5 second
 * timer, push the target state as waiting before switching to the loading state. Opening a shop
 * charges money, builds a complete shop record, adds it to the company and marks the building as
 * taken.
 */
using Sandbox;

public class CityBlockFrame : GUIFrame
{
	public CityBlockFrame(int id) : base(id)
	{
		this.needBlurScene = false;
		this.haveShowAnimation = false;
		this.needResBarType = ENeedResBarType.eNeed;
		this.bResBarHasReturnBtn = true;
	}

	public override void Active()
	{
		base.Active();
		// When a building is still selected, the wrapper rebuilds that building's NPC list on each
		// activation.
		if (CityBlockFrame.currentBuildingIdToShowDetail >= 0)
		{
			base.CallWapperFunction("InitNPCInBuildingList", CityBlockFrame.currentBuildingIdToShowDetail);
		}
		Logger.Log("================");
		// blockToShowDetail is read without a null check, so it must be set before activation. The
		// loop logs each resident's home building and every relative it can find.
		for (int i = 0; i < CityBlockFrame.blockToShowDetail.residentList.Count; i++)
		{
			Logger.Log("---------");
			int characterId = CityBlockFrame.blockToShowDetail.residentList[i];
			Sandbox.Character resident = App.Game.World.GetCharacterByID(characterId);
			Logger.Log(resident.GetFullName() + " live at house " + resident.homeLocation.buildingID);
			if (resident.Mother != null)
			{
				Logger.Log("母亲： " + resident.Mother.GetFullName());
			}
			if (resident.Father != null)
			{
				Logger.Log("父亲： " + resident.Father.GetFullName());
			}
			if (resident.Spouse != null)
			{
				Logger.Log("配偶： " + resident.Spouse.GetFullName());
			}
			if (resident.children != null)
			{
				foreach (int childId in resident.children)
				{
					Sandbox.Character child = App.Game.World.GetCharacterByID(childId);
					Logger.Log("子女： " + child.GetFullName());
				}
			}
			if (resident.siblings != null)
			{
				foreach (int siblingId in resident.siblings)
				{
					Sandbox.Character sibling = App.Game.World.GetCharacterByID(siblingId);
					Logger.Log("手足： " + sibling.GetFullName());
				}
			}
			if (resident.lovers != null)
			{
				foreach (int loverId in resident.lovers)
				{
					Sandbox.Character lover = App.Game.World.GetCharacterByID(loverId);
					Logger.Log("情人： " + lover.GetFullName());
				}
			}
		}
		Logger.Log("================");
	}

	public override void OnActivated()
	{
		base.OnActivated();
		// When any world event is pending, one with effectType 9 clears all pending events and
		// opens CafeStarResultFrame. Otherwise WorldEventFrame opens and the events are left in
		// place.
		if (App.Game.World.currentWorldEvents.Count > 0)
		{
			bool flag = false;
			foreach (WorldEventConfig worldEventConfig in App.Game.World.currentWorldEvents)
			{
				if (worldEventConfig.effectType == 9)
				{
					flag = true;
					break;
				}
			}
			if (flag)
			{
				App.Game.World.currentWorldEvents.Clear();
				App.Game.GUIFrameMgr.Active(GUIFrameID.CafeStarResultFrame);
			}
			else
			{
				App.Game.GUIFrameMgr.Active(GUIFrameID.WorldEventFrame);
			}
		}
		DataSysUser datasys = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
		// Resetting the flag after the dialog means each failed date is reported once.
		if (datasys.viewUser.bDatingWithSomeoneFailed)
		{
			Sandbox.Character characterByID = App.Game.World.GetCharacterByID(datasys.viewUser.roleIdOfDatingFailed);
			UIUtil.ShowCommonDialog("由于爽约，与" + characterByID.GetFullName() + " 的关系降低了", null);
			datasys.viewUser.bDatingWithSomeoneFailed = false;
		}
		// Weather is refreshed only when the active state is a ViewOtherState; for any other state
		// the cast gives null.
		ViewOtherState viewOtherState = App.Game.GameStateMgr.ActiveState as ViewOtherState;
		if (viewOtherState != null)
		{
			viewOtherState.RefreshWeather();
		}
	}

	internal override void RegisterHandlers(GUIMsgMgr mgr)
	{
		base.RegisterHandlers(mgr);
		// Each message name is hashed to its handler id; UnRegisterHandlers mirrors this list
		// entry for entry, so any new handler must be added to both lists.
		mgr.RegisterHandler(SysUtil.StringToHash("CloseUIMsg"), new GUIMsgMgr.GUIMsgHandler(this.HandleBtnCloseCityMapMsg));
		mgr.RegisterHandler(SysUtil.StringToHash("SelectBuildingMsg"), new GUIMsgMgr.GUIMsgHandler(this.HandleSelectBuildingMsgMsg));
		mgr.RegisterHandler(SysUtil.StringToHash("UnselectBuildingMsg"), new GUIMsgMgr.GUIMsgHandler(this.HandleUnselectBuildingMsgMsg));
		mgr.RegisterHandler(SysUtil.StringToHash("BtnGotoBuildingMsg"), new GUIMsgMgr.GUIMsgHandler(this.HandleGotoBuildingMsg));
		mgr.RegisterHandler(SysUtil.StringToHash("BtnOpenNewShopMsg"), new GUIMsgMgr.GUIMsgHandler(this.HandleOpenNewShopMsg));
		mgr.RegisterHandler(SysUtil.StringToHash("BtnRefreshMapTileMsg"), new GUIMsgMgr.GUIMsgHandler(this.HandleRefreshMapTileMsg));
		mgr.RegisterHandler(SysUtil.StringToHash("BtnShowBlocks"), new GUIMsgMgr.GUIMsgHandler(this.HandleBtnShowBlocksMsg));
		mgr.RegisterHandler(SysUtil.StringToHash("Go2CityBlock"), new GUIMsgMgr.GUIMsgHandler(this.HandleGo2CityBlockMsg));
		mgr.RegisterHandler(SysUtil.StringToHash("BtnShoppingMsg"), new GUIMsgMgr.GUIMsgHandler(this.HandleShoppingMsg));
	}

	internal override void UnRegisterHandlers(GUIMsgMgr mgr)
	{
		base.UnRegisterHandlers(mgr);
		mgr.UnRegisterHandler(SysUtil.StringToHash("CloseUIMsg"), new GUIMsgMgr.GUIMsgHandler(this.HandleBtnCloseCityMapMsg));
		mgr.UnRegisterHandler(SysUtil.StringToHash("SelectBuildingMsg"), new GUIMsgMgr.GUIMsgHandler(this.HandleSelectBuildingMsgMsg));
		mgr.UnRegisterHandler(SysUtil.StringToHash("UnselectBuildingMsg"), new GUIMsgMgr.GUIMsgHandler(this.HandleUnselectBuildingMsgMsg));
		mgr.UnRegisterHandler(SysUtil.StringToHash("BtnGotoBuildingMsg"), new GUIMsgMgr.GUIMsgHandler(this.HandleGotoBuildingMsg));
		mgr.UnRegisterHandler(SysUtil.StringToHash("BtnOpenNewShopMsg"), new GUIMsgMgr.GUIMsgHandler(this.HandleOpenNewShopMsg));
		mgr.UnRegisterHandler(SysUtil.StringToHash("BtnRefreshMapTileMsg"), new GUIMsgMgr.GUIMsgHandler(this.HandleRefreshMapTileMsg));
		mgr.UnRegisterHandler(SysUtil.StringToHash("BtnShowBlocks"), new GUIMsgMgr.GUIMsgHandler(this.HandleBtnShowBlocksMsg));
		mgr.UnRegisterHandler(SysUtil.StringToHash("Go2CityBlock"), new GUIMsgMgr.GUIMsgHandler(this.HandleGo2CityBlockMsg));
		mgr.UnRegisterHandler(SysUtil.StringToHash("BtnShoppingMsg"), new GUIMsgMgr.GUIMsgHandler(this.HandleShoppingMsg));
	}

	private void HandleShoppingMsg(GUIMsg msg)
	{
		if (!this.IsActive)
		{
			return;
		}
		// Only buildings with a positive shopType react. A mall opens the slot-machine frame, and
		// any other shop sets MarketFrame.Instance.shopBuilding before the market frame opens, so
		// the market reads the right building.
		CityBuilding building = CityBlockFrame.blockToShowDetail.GetBuilding(CityBlockFrame.currentBuildingIdToShowDetail);
		if (building.shopType > 0)
		{
			if (building.buildingType == CityBuildingType.mall)
			{
				this.DoTigerMachine();
				return;
			}
			MarketFrame.Instance.shopBuilding = building;
			App.Game.GUIFrameMgr.Active(GUIFrameID.MarketFrame);
		}
	}

	private void DoTigerMachine()
	{
		App.Game.GUIFrameMgr.Active(GUIFrameID.TigerMachineFrame);
	}

	private void HandleRefreshMapTileMsg(GUIMsg msg)
	{
		// Unlike the other handlers, this one forwards the message without checking IsActive.
		base.CallWapperFunction("RefreshMapTiles", null);
	}

	private void HandleBtnCloseCityMapMsg(GUIMsg msg)
	{
		if (!this.IsActive)
		{
			return;
		}
		// Clearing the selection stops the next Active from rebuilding the NPC list for this
		// building.
		CityBlockFrame.currentBuildingIdToShowDetail = -1;
		this.SwitchToMainMode();
		// During the newbie guide, closing the map counts as the guide's next step.
		if (App.Game.NewbieGuideMgr.IsDoingGuide)
		{
			App.Game.NewbieGuideMgr.NextStep();
		}
	}

	public void SwitchToMainMode()
	{
		App.Game.GUIFrameMgr.FadeInDarkScreen();
		// The state switch runs 0.5 seconds after the dark-screen fade begins.
		App.TimeClock.SetTimer(0.5f, new Clock.TimeOverHandle(this.SwithToMainAfterTime));
	}

	private void SwithToMainAfterTime()
	{
		// The building state is pushed as waiting before the switch to loading, which is given the
		// "main" scene and ST_BUILDING as its target.
		App.Game.GameStateMgr.PushWaitingState(GameStateID.ST_BUILDING, new BuildStateParam());
		App.Game.GameStateMgr.SwitchTo(GameStateID.ST_LOADING, new LoadingStateParam("main", GameStateID.ST_BUILDING, true));
	}

	private void HandleOpenNewShopMsg(GUIMsg msg)
	{
		if (!this.IsActive)
		{
			return;
		}
		Logger.Log("open new shop");
		this.OnChooseNewShop();
	}

	private void OnChooseNewShop()
	{
		// The shop type is fixed and kept in newShopType so the confirm callback reads the same
		// config. OpenNewShop runs only if the player confirms the dialog, which shows the shop's
		// name and newShopCost.
		int num = 40003;
		this.newShopType = num;
		ShopConfig shopConfig = App.Game.GDHolder.GetShopConfig(num);
		UIUtil.ShowCommonDialog(string.Concat(new object[]
		{
			"开设新的",
			shopConfig.name,
			"，除了每月缴纳房租，还需要投入装修资金 ",
			shopConfig.newShopCost,
			"， 是否继续？"
		}), new CommonDlg.ProcessConfirm(this.OpenNewShop), null);
	}

	private void OpenNewShop()
	{
		ShopConfig shopConfig = App.Game.GDHolder.GetShopConfig(this.newShopType);
		DataSysUser dataSysUser = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
		PBViewShop pbviewShop = new PBViewShop();
		// Without enough money nothing changes; otherwise the cost is deducted before the shop
		// record is built.
		if (!dataSysUser.CheckEnoughMoney(shopConfig.newShopCost))
		{
			return;
		}
		dataSysUser.CostMoney(shopConfig.newShopCost);
		pbviewShop.id = SysUtil.GenFakeServerID();
		GeoInfo geoInfo = new GeoInfo();
		geoInfo.latitude = 1;
		geoInfo.longitude = 1;
		pbviewShop.geoInfo = geoInfo;
		pbviewShop.cityID = 0;
		pbviewShop.blockID = CityBlockFrame.blockToShowDetail.blockID;
		pbviewShop.buildingID = CityBlockFrame.currentBuildingIdToShowDetail;
		pbviewShop.name = "奶茶店";
		pbviewShop.type = 40003;
		// Daily rent and customer flow both come from the new GeoInfo's commerialRank, since only
		// latitude and longitude are set above.
		pbviewShop.rentPerDay = pbviewShop.geoInfo.commerialRank * 10;
		pbviewShop.serviceStartTime = 7;
		pbviewShop.serviceEndTime = 20;
		pbviewShop.service_capacity = 3;
		pbviewShop.custom_flow_by_location = pbviewShop.geoInfo.commerialRank;
		pbviewShop.rawMaterialLevel = 3;
		// Three ingredient kind slots, 1 to 3, each at level 1.
		PBViewShopCustomIngedientSlots pbviewShopCustomIngedientSlots = new PBViewShopCustomIngedientSlots();
		pbviewShopCustomIngedientSlots.kind = 1;
		pbviewShopCustomIngedientSlots.level = 1;
		pbviewShop.kindSlots.Add(pbviewShopCustomIngedientSlots);
		pbviewShopCustomIngedientSlots = new PBViewShopCustomIngedientSlots();
		pbviewShopCustomIngedientSlots.kind = 2;
		pbviewShopCustomIngedientSlots.level = 1;
		pbviewShop.kindSlots.Add(pbviewShopCustomIngedientSlots);
		pbviewShopCustomIngedientSlots = new PBViewShopCustomIngedientSlots();
		pbviewShopCustomIngedientSlots.kind = 3;
		pbviewShopCustomIngedientSlots.level = 1;
		pbviewShop.kindSlots.Add(pbviewShopCustomIngedientSlots);
		PBViewShopEquipment pbviewShopEquipment = new PBViewShopEquipment();
		pbviewShopEquipment.type = GameConfig.EquipmentId_Teapot;
		pbviewShopEquipment.level = 1;
		pbviewShop.equipments.Add(pbviewShopEquipment);
		pbviewShopEquipment = new PBViewShopEquipment();
		pbviewShopEquipment.type = GameConfig.EquipmentId_IceMaker;
		pbviewShopEquipment.level = 1;
		pbviewShop.equipments.Add(pbviewShopEquipment);
		PBViewShopContainer pbviewShopContainer = new PBViewShopContainer();
		pbviewShopContainer.type = 61001;
		pbviewShopContainer.level = 1;
		pbviewShop.containers.Add(pbviewShopContainer);
		// Ingredients for slots 1 to 3 start with 10 each; the fourth sets only type and level.
		PBViewShopIngedient pbviewShopIngedient = new PBViewShopIngedient();
		pbviewShopIngedient.type = 32001;
		pbviewShopIngedient.level = 1;
		pbviewShopIngedient.count = 10;
		pbviewShopIngedient.slotID = 1;
		pbviewShop.ingredients.Add(pbviewShopIngedient);
		pbviewShopIngedient = new PBViewShopIngedient();
		pbviewShopIngedient.type = 32002;
		pbviewShopIngedient.level = 1;
		pbviewShopIngedient.count = 10;
		pbviewShopIngedient.slotID = 2;
		pbviewShop.ingredients.Add(pbviewShopIngedient);
		pbviewShopIngedient = new PBViewShopIngedient();
		pbviewShopIngedient.type = 32003;
		pbviewShopIngedient.level = 1;
		pbviewShopIngedient.count = 10;
		pbviewShopIngedient.slotID = 3;
		pbviewShop.ingredients.Add(pbviewShopIngedient);
		pbviewShopIngedient = new PBViewShopIngedient();
		pbviewShopIngedient.type = 32038;
		pbviewShopIngedient.level = 1;
		pbviewShop.ingredients.Add(pbviewShopIngedient);
		pbviewShop.bSelfOwned = false;
		pbviewShop.rent = dataSysUser.GetNewShopRent();
		pbviewShop.reputation = 0;
		pbviewShop.popularity = 0;
		// The id is overwritten with the shop count taken before the add, so with two shops
		// already owned the new shop gets id 2, and the manager and chef records below use that
		// id.
		pbviewShop.id = dataSysUser.viewUser.myCompany.allShops.Count;
		// Manager and chef are two separate employee records, both pointing at the player's own
		// character.
		pbviewShop.manager = new PBViewEmployee();
		pbviewShop.manager.characterId = dataSysUser.viewUser.myCharacter.characterID;
		pbviewShop.manager.name = dataSysUser.viewUser.myCharacter.GetFullName();
		pbviewShop.manager.shopId = pbviewShop.id;
		pbviewShop.chef = new PBViewEmployee();
		pbviewShop.chef.characterId = dataSysUser.viewUser.myCharacter.characterID;
		pbviewShop.chef.name = dataSysUser.viewUser.myCharacter.GetFullName();
		pbviewShop.chef.shopId = pbviewShop.id;
		// The menu is refreshed before the shop joins allShops.
		dataSysUser.RefreshShopMenu(pbviewShop);
		dataSysUser.viewUser.myCompany.allShops.Add(pbviewShop);
		CityBuilding building = CityBlockFrame.blockToShowDetail.GetBuilding(CityBlockFrame.currentBuildingIdToShowDetail);
		// The building's name gets the 自店 suffix and it stops being idle for the player's use; the
		// wrapper then rebuilds the NPC list for the same building.
		building.name = pbviewShop.name + " (自店)";
		building.bIdleForPlayerUse = false;
		base.CallWapperFunction("InitNPCInBuildingList", CityBlockFrame.currentBuildingIdToShowDetail);
	}

	private void HandleGotoBuildingMsg(GUIMsg msg)
	{
		if (!this.IsActive)
		{
			return;
		}
		DataSysUser dataSysUser = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
		// A visit costs one stamina point, and a failed charge ends the handler with no move and
		// no frame change.
		if (!dataSysUser.CostStemina(1))
		{
			return;
		}
		dataSysUser.GotoABuilding(CityBlockFrame.blockToShowDetail.blockID, CityBlockFrame.currentBuildingIdToShowDetail);
		App.Game.GUIFrameMgr.DeActive(GUIFrameID.CityBlockFrame, false);
		// This frame is closed before the dating frame opens.
		App.Game.GUIFrameMgr.Active(GUIFrameID.DatingAtBuildingFrame);
	}

	private void HandleSelectBuildingMsgMsg(GUIMsg msg)
	{
		if (!this.IsActive)
		{
			return;
		}
		QuickParamMsg quickParamMsg = msg as QuickParamMsg;
		// The message's _int is the building id. A negative id is stored as given and only hides
		// the building info; any other id rebuilds the NPC list and plays the city event sound.
		CityBlockFrame.currentBuildingIdToShowDetail = quickParamMsg._int;
		if (CityBlockFrame.currentBuildingIdToShowDetail < 0)
		{
			base.CallWapperFunction("HideBuildingInfo", null);
			return;
		}
		base.CallWapperFunction("InitNPCInBuildingList", quickParamMsg._int);
		App.SndMgr.Play("snd_cityEvent", false, 1f, false);
	}

	private void HandleUnselectBuildingMsgMsg(GUIMsg msg)
	{
		if (!this.IsActive)
		{
			return;
		}
		// Hides the info panel, then clears the selection to -1.
		base.CallWapperFunction("HideBuildingInfo", null);
		CityBlockFrame.currentBuildingIdToShowDetail = -1;
	}

	private void HandleBtnShowBlocksMsg(GUIMsg msg)
	{
		if (!this.IsActive)
		{
			return;
		}
		base.CallWapperFunction("ShowBlockList", null);
	}

	private void HandleGo2CityBlockMsg(GUIMsg msg)
	{
		if (!this.IsActive)
		{
			return;
		}
		base.CallWapperFunction("ShowBlockList", null);
		QuickParamMsg quickParamMsg = msg as QuickParamMsg;
		// Blocks are looked up in city 0 only; a failed lookup is logged with the requested id.
		Sandbox.CityBlock blockByID = App.Game.World.GetCityByID(0).GetBlockByID(quickParamMsg._int);
		if (blockByID == null)
		{
			Logger.LogError("无法找到city block, id: " + quickParamMsg._int);
		}
		CityBlockFrame.blockToShowDetail = blockByID;
		this.SwitchToCityMode();
	}

	public void SwitchToCityMode()
	{
		App.Game.GUIFrameMgr.FadeInDarkScreen();
		// As in SwitchToMainMode, the state change waits 0.5 seconds after the fade begins.
		App.TimeClock.SetTimer(0.5f, new Clock.TimeOverHandle(this.SwithToCityAfterTime));
	}

	private void SwithToCityAfterTime()
	{
		// The city map frame is closed, ST_VIEWCITYBLOCK is pushed as waiting, and loading is
		// given the "cityBlock" scene with that state as its target.
		App.Game.GUIFrameMgr.DeActive(GUIFrameID.CityMapsFrame, false);
		App.Game.GameStateMgr.PushWaitingState(GameStateID.ST_VIEWCITYBLOCK, new BuildStateParam());
		App.Game.GameStateMgr.SwitchTo(GameStateID.ST_LOADING, new LoadingStateParam("cityBlock", GameStateID.ST_VIEWCITYBLOCK, true));
	}

	/// <summary>
	/// Static, so every frame instance and its wrapper share the block being shown; Active and the
	/// shop and building handlers all read it.
	/// </summary>
	public static Sandbox.CityBlock blockToShowDetail = null;

	/// <summary>
	/// Selected building id within blockToShowDetail; -1 means no building is selected.
	/// </summary>
	public static int currentBuildingIdToShowDetail = -1;

	/// <summary>
	/// Shop type chosen in OnChooseNewShop, carried over to the OpenNewShop confirm callback.
	/// </summary>
	private int newShopType;
}
