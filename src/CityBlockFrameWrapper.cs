/*
 * Drives a Unity panel for one city block. Awake finds the scene's cityTileMap, hides the role
 * list, saves the shopping button's starting label and fills the map grid with one item per block
 * of city 0. Start shows the name of the block held in the static
 * CityBlockFrame.blockToShowDetail, which must be set before then. InitNPCInBuildingList fills the
 * building view from that same block: description, shop button, texture, owner, and whether anyone
 * is present. InitNPCList lists the block's residents, and both list builders empty the grid first
 * through ClearNPCList.
 */
using UnityEngine;

public class CityBlockFrameWrapper : MonoBehaviour {

	private cityTileMap cityMap;
	public GameObject roleList;
	public GameObject roleBasicInfoItem;
	public UIGrid roleBaiscInfoGrid;
	public UILabel cityBlockName;
	public UILabel buildingName;
	public UITexture buildingTexture;
	public UILabel residentLabel;	//房屋主人
	public UILabel peopleHereLabel;	//当前正在地点的人
	public GameObject openNewShop;
	public UIGrid mapGrid;
	public GameObject mapItemPrefab;
	public GameObject mapGroup;
	public CityBlockNPCBasicInfoItem buildingOwner;
	public UILabel buildingDetailLabel;
	public GameObject shoppingBtn;
	public UILabel shoppingBtnLabel; 
	/// <summary>
	/// Holds the label text as it was in Awake, so a non-mall shop can restore it after a mall has
	/// replaced it.
	/// </summary>
	private string defaultShoppingBtnLabel;

	void Awake() {
		GameObject cityMapObj = GameObject.Find ("cityMap");
		if (cityMapObj != null) {
			cityMap = cityMapObj.GetComponent<cityTileMap>();
		}
		roleList.SetActive (false);
		// Must run before any InitNPCInBuildingList call, since that method may overwrite the
		// label.
		defaultShoppingBtnLabel = shoppingBtnLabel.text;
		InitCityBlocks ();
	}


	void Start () {
		App.Game.DataMgr.GetDataSys(DataSysID.User);
		string cityBlockNameStr = CityBlockFrame.blockToShowDetail.blockName;
		cityBlockName.text = cityBlockNameStr;

	}

	void InitCityBlocks()
	{
		// Each item stores its block ID in msg.msgData and shows the block name; Reposition runs
		// once after the loop to lay out every item together.
		var cityBlock = App.Game.World.GetCityByID(0).blockList;
		foreach(var block in cityBlock)
		{
			GameObject newItem = GameObject.Instantiate(mapItemPrefab) as GameObject;
			newItem.transform.parent = mapGrid.transform;
			CityMapBlockItem mapBlock = newItem.GetComponent<CityMapBlockItem>();
			mapBlock.msg.msgData = block.blockID;	
			mapBlock.name.text = block.blockName;
		}
		mapGrid.Reposition();
	}

	void HideBuildingInfo () {
		if (roleList.activeSelf) {
			roleList.SetActive (false);
		}
	}

	void RefreshMapTiles () {
		if(cityMap != null) {
            cityMap.RefreshTiles();
        }
	}

	/// <summary>
	/// 显示建筑物的信息和里面的NPC
	/// </summary>
	public void InitNPCInBuildingList(int buildingID) {
		// Hidden up front; it is shown again only when the building has an owner character and is
		// idle for player use.
		openNewShop.SetActive (false);
		Sandbox.CityBuilding building = CityBlockFrame.blockToShowDetail.GetBuilding (buildingID);
		buildingName.text = "building " + building.x + ", " + building.y + " 类型 " + building.buildingType;
		buildingName.text = building.name;

		// Cleared first so a building type that matches no branch below shows an empty
		// description.
		buildingDetailLabel.text = "";
		if (building.buildingType == Sandbox.CityBuildingType.ingredientShop) {
			buildingDetailLabel.text = "这里出售各种食材";
		} else if (building.buildingType == Sandbox.CityBuildingType.itemShop) {
			buildingDetailLabel.text = "这里出售各种材料";
		} else if (building.buildingType == Sandbox.CityBuildingType.giantShop) {
			buildingDetailLabel.text = "这里出售各种高级商品";
		} else if (building.buildingType == Sandbox.CityBuildingType.woods
			|| building.buildingType == Sandbox.CityBuildingType.flower
			|| building.buildingType == Sandbox.CityBuildingType.fountain) {
			buildingDetailLabel.text = "免费的休闲场所";
		} else if (building.buildingType == Sandbox.CityBuildingType.cafe1
			|| building.buildingType == Sandbox.CityBuildingType.cafe2
			|| building.buildingType == Sandbox.CityBuildingType.cafe3) {
			buildingDetailLabel.text = "来这里用餐的人们络绎不绝";
		} else if (building.buildingType == Sandbox.CityBuildingType.apartment
			|| building.buildingType == Sandbox.CityBuildingType.villa) {
			buildingDetailLabel.text = "私人宅邸，非请勿进";
		} else if (building.buildingType == Sandbox.CityBuildingType.police) {
			buildingDetailLabel.text = "为人民服务";
		} else if (building.buildingType == Sandbox.CityBuildingType.hospital) {
			buildingDetailLabel.text = "好多白衣天使";
		} else if (building.buildingType == Sandbox.CityBuildingType.mall) {
			buildingDetailLabel.text = "这里有各种娱乐设施";
		} else if (building.buildingType == Sandbox.CityBuildingType.library) {
			buildingDetailLabel.text = "知识就是力量";
		}
		// A building offered to the player replaces the type description with the rent from
		// DataSysUser.GetNewShopRent.
		if (building.bIdleForPlayerUse) {
			int rent = (App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser).GetNewShopRent ();
			buildingDetailLabel.text = "旺铺招租，租金 " + rent + "/月";
		}

		// The button stays hidden unless shopType is above 0.
		bool bShowShoppingBtn = false;
		if (building.shopType > 0) {	//0 为没有店铺功能
			bShowShoppingBtn = true;
			if (building.buildingType == Sandbox.CityBuildingType.mall) {
				// Only a mall relabels the button; other shop types get the label's original text.
				shoppingBtnLabel.text = "老虎机";
			} else {
				shoppingBtnLabel.text = defaultShoppingBtnLabel;
			}
		}
		shoppingBtn.SetActive (bShowShoppingBtn);


		// Runs before the negative-ID check, so a negative ID leaves the grid empty and the role
		// list hidden.
		ClearNPCList ();
		if (buildingID < 0) {
			if (roleList.activeSelf) {
				roleList.SetActive (false);
			}
			return;
		}

		//building texture
		string textureIdx = "";
		// The resource index is buildingType + 1, padded to two digits: type 4 gives idx 5 and
		// "City/building05", type 12 gives "City/building13".
		int idx = building.buildingType + 1;
		if (idx >= 10) {
			textureIdx = "" + idx;
		} else {
			textureIdx = "0" + idx ;
		}
		Texture2D tex = Resources.Load<Texture2D> ("City/building" + textureIdx);
		buildingTexture.mainTexture = tex;
		// Scaled by 1.3 and floored: a 64×48 texture is shown at 83×62.
		buildingTexture.width = Mathf.FloorToInt (tex.width * 1.3f);
		buildingTexture.height = Mathf.FloorToInt (tex.height * 1.3f);

		//buildingOwner
		if (CityBlockFrame.blockToShowDetail != null) {
			var owner = App.Game.World.GetCharacterByID(building.owner);
			if (owner != null) {
				if (!roleList.activeSelf) {
					roleList.SetActive (true);
				}
				if (!buildingOwner.gameObject.activeSelf) {
					buildingOwner.gameObject.SetActive (true);
				}

				residentLabel.text = building.GetOwnerType ();
				buildingOwner.Init(owner);
				if (building.bIdleForPlayerUse) {
					openNewShop.SetActive (true);
				}
			}
			else
			{
				buildingOwner.gameObject.SetActive (false);
				// With no owner character, a block-1 building that is idle for player use gets the
				// own-building text; every other ownerless building gets the public-building text.
				if (CityBlockFrame.blockToShowDetail.blockID == 1 && building.bIdleForPlayerUse) {
					residentLabel.text = "这是自有建筑";
				} else {
					residentLabel.text = "这是公共建筑";
				}
			}
		}

		// Reached for every non-negative ID, so the role list is visible whether or not an owner
		// was found.
		if (!roleList.activeSelf) {
				roleList.SetActive(true);
		}

		// The label shows only if some resident of any block of city 0 is now at this block and at
		// CityBlockFrame.currentBuildingIdToShowDetail, not the buildingID argument. The break
		// leaves only the inner loop, but the label is already on.
		peopleHereLabel.enabled = false;
		Sandbox.Character PC = App.Game.World.GetCharacterByID(196);
		var city = App.Game.World.GetCityByID (0);
		for (int i = 0; i < city.blockList.Count; i++) {
			foreach(int cid in city.blockList[i].residentList)
			{
				var npc = App.Game.World.GetCharacterByID(cid);
				if (npc.currentLocation.blockID == CityBlockFrame.blockToShowDetail.blockID && npc.currentLocation.buildingID == CityBlockFrame.currentBuildingIdToShowDetail) {
					peopleHereLabel.enabled = true;
					break;
				}
			}
		}




	}

	/// <summary>
	/// Lists the residents of the whole block rather than one building, looking up each resident ID
	/// as a character.
	/// </summary>
	public void InitNPCList() {
		ClearNPCList ();
		if (CityBlockFrame.blockToShowDetail != null) {
			for (int i = 0; i < CityBlockFrame.blockToShowDetail.residentList.Count; i++) {
				int cid = CityBlockFrame.blockToShowDetail.residentList [i];
				var npc = App.Game.World.GetCharacterByID (cid);
				
				AddNPCBaiscInfoItem (npc);

			}
		}

	}

	void AddNPCBaiscInfoItem(Sandbox.Character npc)
	{
		GameObject newInfoItem = GameObject.Instantiate (roleBasicInfoItem) as GameObject;
		newInfoItem.GetComponent<CityBlockNPCBasicInfoItem>().Init (npc);
		newInfoItem.transform.parent = roleBaiscInfoGrid.transform;
		// Setting transform.parent keeps the world transform, so local position and scale are
		// reset to zero and one under the grid.
		newInfoItem.transform.localPosition = new Vector3 (0f, 0f, 0f);
		newInfoItem.transform.localScale = new Vector3 (1f, 1f, 1f);
	}

	void ClearNPCList()
	{
		// Destroy takes effect only at the end of the frame, so the count does not shrink during
		// the loop. DetachChildren then removes the children at once, letting Reposition see an
		// empty grid.
		for (int i = 0; i < roleBaiscInfoGrid.transform.childCount; i++) {
			GameObject.Destroy(roleBaiscInfoGrid.transform.GetChild(i).gameObject);
		}
		roleBaiscInfoGrid.transform.DetachChildren();
		roleBaiscInfoGrid.Reposition();
	}

	void ShowBlockList() {
		if (mapGroup.activeSelf) {
			mapGroup.SetActive(false);
		} else {
			mapGroup.SetActive(true);
		}
	}
}
