/*
 * Drives one building tile on a 2D city map. It shows a marker when a character is currently at
 * the building, a bouncing marker when one of the player's shops is there, and a name label for
 * some building types. Markers are created as siblings under the parent, whose SpriteRenderer is
 * the building sprite they draw above. A tap sends a SelectBuildingMsg with buildingIndex and
 * starts a brightness pulse on the sprite. The static shinningBuilding lets a new tap stop the
 * previous pulse, so only one building pulses at a time. Refresh repeats the marker checks but not
 * the label.
 */
using UnityEngine;
using Sandbox;

public class cityBuilding2D : MonoBehaviour {
	
	public int buildingIndex;
	public int houseIndex;
	public bool bHouse = false;
	int shinningSpeed = 1;
	int shinningSign = -1;
	float minLum = 0.7f;
	SpriteRenderer spriteRender = null;
	bool bShinning = false;
	/// <summary>
	/// The last building set to pulse, shared by all instances. It is not cleared when pulsing
	/// stops.
	/// </summary>
	static cityBuilding2D shinningBuilding = null;
	
	SpriteRenderer peopleIcon = null;
	GameObject namePrefab = null;
	
	public CityBuilding buildingInfo = null;
	
	// Use this for initialization
	void Start () {
		// The script sits on a child object; the sprite it tints and sorts against belongs to the
		// parent. Update and the Shinning setter do nothing while this is still null.
		spriteRender = transform.parent.gameObject.GetComponent<SpriteRenderer>();
		
		CheckToShowNPCDatingIcon();
		CheckToShowShopIcon();
		ShowName();
	}
	
	public void Refresh() {
		CheckToShowNPCDatingIcon();
		CheckToShowShopIcon();
	}
	
	// 在该building上显示NPC是否约会的图标
	void CheckToShowNPCDatingIcon() {
		bool found = false;
		// Scans every resident of every block in city 0 and checks where each one is now, not
		// where they live.
		City city = App.Game.World.GetCityByID(0);
		for (int i = 0; i < city.blockList.Count; i++) {
			foreach(int cid in city.blockList[i].residentList) {
				Sandbox.Character tChar = App.Game.World.GetCharacterByID(cid);
				if (tChar.currentLocation.blockID == CityBlockFrame.blockToShowDetail.blockID &&
				    tChar.currentLocation.buildingID == this.buildingIndex) {
					found = true;
					// Ends only the inner loop. The outer loop keeps going, but found cannot turn
					// back to false.
					break;
				}
			}
		}
		
		if (found) {
			if (peopleIcon == null) {
				// The marker is made once and afterwards only shown or hidden, so repeated Refresh
				// calls do not stack copies.
				GameObject go = Instantiate(Resources.Load("CityTile/residentIcon") as GameObject) as GameObject;
				go.transform.parent = transform.parent;
				go.transform.localPosition = new Vector3(1.2f, 0.45f, 0);
				
				peopleIcon = go.GetComponent<SpriteRenderer>();
				// 100 above the building's order, so the marker draws over the building sprite.
				peopleIcon.sortingOrder = spriteRender.sortingOrder + 100;
			}
			else {
				peopleIcon.enabled = true;
			}
		}
		else {
			if (peopleIcon!=null) {
				peopleIcon.enabled = false;
			}
		}
	}
	
	void ShowName() {
		// Only types from showNameMin to showNameMax, inclusive, get a label. This runs only from
		// Start, so each tile creates at most one label.
		if (buildingInfo.buildingType < CityBuildingType.showNameMin || buildingInfo.buildingType > CityBuildingType.showNameMax) {
			return;
		}
		
		if (namePrefab == null) {
			namePrefab = App.ResourceMgr.LoadRes("CityTile/buildingName") as GameObject;
		}
		
		GameObject go = Instantiate(namePrefab);
		go.transform.parent = transform.parent;
		go.transform.localPosition = new Vector3(0.8f, 0.4f, 0);
		go.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
		
		Transform tran = go.transform.Find("Label");
		if (tran != null) {
			UILabel label = tran.GetComponent<UILabel>();
			label.text = buildingInfo.name;
			
			// The first matching category sets the color. Types in none of them keep the prefab's
			// label color.
			if (CityBuilding.IsItemShop(buildingInfo.buildingType)) {
				label.color = new Color(166 / 255f, 240 / 255f, 243 / 255f);
			}
			else if (CityBuilding.IsServiceBuilding(buildingInfo.buildingType)) {
				label.color = new Color(215 / 255f, 166 / 255f, 243 / 255f);
			}
			else if (CityBuilding.IsCafe(buildingInfo.buildingType)) {
				label.color = new Color(243 / 255f, 206 / 255f, 166 / 255f);
			}
		}
		
		// Ingredient shops also show the Icon sprite inside the label prefab.
		if (buildingInfo.buildingType == CityBuildingType.ingredientShop) {
			Transform ingredientIconTran = go.transform.Find("Icon");
			ingredientIconTran.GetComponent<UISprite>().enabled = true;
		}
	}
	
	void CheckToShowResidentIcon() {
		if (buildingIndex < 0) {
			return;
		}
		
		bool found = false;
		if (CityBlockFrame.blockToShowDetail != null) {
			for (int i = 0; i < CityBlockFrame.blockToShowDetail.residentList.Count; i++) {
				int cid = CityBlockFrame.blockToShowDetail.residentList[i];
				if (App.Game.World.GetCharacterByID(cid).homeLocation.buildingID == buildingIndex) {
					found = true;
					break;
				}
			}
		}
		
		
		if (found) {
			GameObject go = Instantiate(Resources.Load("CityTile/residentIcon") as GameObject) as GameObject;
			go.transform.parent = transform.parent;
			go.transform.localPosition = new Vector3(1.2f, 0.45f, 0);
			
			SpriteRenderer tempSpriteRender = go.GetComponent<SpriteRenderer>();
			tempSpriteRender.sortingOrder = spriteRender.sortingOrder + 100;
		}
	}
	
	void CheckToShowShopIcon() {
		if (buildingIndex < 0) {
			return;
		}
		
		// The marker is named MyShopIndicator, so later calls such as Refresh find it under the
		// parent and add no second one.
		if (transform.parent.Find("MyShopIndicator") != null) {
			return;
		}
		
		DataSysUser userDataSys = (DataSysUser)App.Game.DataMgr.GetDataSys(DataSysID.User);
		PBViewUser user = userDataSys.viewUser;
		
		foreach (PBViewShop shop in user.myCompany.allShops) {
			if (shop.blockID == CityBlockFrame.blockToShowDetail.blockID &&
			    shop.buildingID == buildingIndex) {
				GameObject go = Instantiate(Resources.Load("CityTile/shopIcon") as GameObject) as GameObject;
				go.name = "MyShopIndicator";
				go.transform.parent = transform.parent;
				go.transform.localPosition = new Vector3(0.8f, 0.65f, 0);
				
				SpriteRenderer tempSpriteRender = go.GetComponent<SpriteRenderer>();
				tempSpriteRender.sortingOrder = spriteRender.sortingOrder + 100;
				
				// Bobs the marker in local y between 0.65 and 0.75, half a second each way, for as
				// long as it exists.
				iTween.MoveTo(go, iTween.Hash("y", 0.75f, "islocal", true, "easetype", iTween.EaseType.easeInOutCubic, "looptype", iTween.LoopType.pingPong, "time", 0.5f, "oncomplete", "OnTweenComplete"));
			}
		}
	}
	// Update is called once per frame
	void Update () {
		if (!bShinning || spriteRender == null) {
			return;
		}
		
		// While the dating frame is open, no building pulses. This building and the stored one are
		// both switched off, which resets their color to white, and the early return above stops
		// pulsing from the next frame on.
		if (App.Game.GUIFrameMgr.IsActive(GUIFrameID.DatingAtBuildingFrame)) {
			if (shinningBuilding != null && shinningBuilding != this) {
				shinningBuilding.Shinning = false;
			}
			Shinning = false;
		}
		
		
		float lum = spriteRender.color.r;
		// shinningSign starts at -1, so lum first rises; starting from white it passes 1 at once,
		// flips, and then falls. At shinningSpeed 1 it drops from 1 to minLum 0.7 in about 0.3
		// seconds and climbs back in the same time, a cycle of about 0.6 seconds.
		lum -= Time.deltaTime * shinningSpeed * shinningSign;
		if (lum >= 1 || lum <= minLum) {
			shinningSign *= -1;
		}
		Color color = new Color(lum, lum, lum);
		spriteRender.color = color;
	}
	
	/// <summary>
	/// Unity calls this when a press and its release both land on this object's collider.
	/// </summary>
	void OnMouseUpAsButton() {
		
		// Taps are ignored while a building detail or the market is shown. During the guide, only
		// the ingredient shop at step 3 counts, and that tap advances the guide.
		if (CityBlockFrame.currentBuildingIdToShowDetail >= 0) {
			return;
		}
		if (App.Game.GUIFrameMgr.IsActive(GUIFrameID.MarketFrame)) {
			return;
		}
		if (App.Game.NewbieGuideMgr.IsDoingGuide) {
			if (buildingInfo.buildingType != CityBuildingType.ingredientShop) {
				return;
			}
			if (App.Game.NewbieGuideMgr.ActiveIndex == 3) {
				// The guide tap is also a normal selection: after the guide advances, the code
				// falls through and sends the message below.
				App.Game.NewbieGuideMgr.NextStep();
			}
			else {
				return;
			}
		}
		
		
		if (buildingInfo != null) {
			Debug.Log("click on " + buildingIndex + " 类型 " + buildingInfo.buildingType + "  " + buildingInfo.name);
		}
		else {
			Debug.Log("click on " + buildingIndex);
		}
		
		QuickParamMsg msg = new QuickParamMsg("SelectBuildingMsg");
		msg._int = buildingIndex;
		App.Game.GUIFrameMgr.GUIMsgMgr.SendMsg(msg);
		
		// Stops the previously selected building's pulse, which also resets its color to white.
		if (shinningBuilding != null && shinningBuilding != this) {
			shinningBuilding.Shinning = false;
		}
		
		Shinning = true;
	}
	
	bool Shinning {
		get{return bShinning;}
		set{
			// Before Start assigns spriteRender, the setter does nothing, so neither the flag nor
			// shinningBuilding changes.
			if (spriteRender == null) {
				return;
			}
			
			bShinning = value;
		
			if (bShinning) {
				shinningBuilding = this;
			}
			else {
				Color color = new Color(1, 1, 1);
				spriteRender.color = color;
			}
		}
	}
}
