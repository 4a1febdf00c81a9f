/*
 * Unity view for one Equipment. It builds the draggable semi-product child, a world-space progress
 * bar, a steam effect and a looping working animation. Clicks and drags on auto-producing
 * equipment become calls on the owner. Equipment calls OnStartProduction,
 * OnFinishCurrentProduction and SetSemiProductionSprite as cooking changes. Prefabs sit in static
 * fields, loaded once and shared by every instance.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class EquipmentComp : MonoBehaviour {
	Equipment owner;

	Transform body;
	Transform production;
	Transform semi_production;
	SemiComp semiComp;
	protected dishImage equipmentSprite;

	static GameObject semi_prefab;
	Vector3 semi_pos;

	static GameObject pbar_prefab;
	static GameObject steam_prefab;
	ProgressWrapper pbar_wrapper;
	GameObject vfx_steam;

	List<Sprite> animSprites = new List<Sprite>();
	float playingAnimTime = 0.0f;
	int currentAnimFrame = 1;
	bool bPlayingAnim = false;
	int totalAnimFrame = 0;

	/// <summary>
	/// The bar has no parent; it sits at the equipment's position plus the configured offset and
	/// stays hidden until ShowPBar.
	/// </summary>
	void CreatePBar()
	{
		if (pbar_prefab == null) {
			pbar_prefab = App.ResourceMgr.LoadRes("UI/Progress") as GameObject;
		}
		if (steam_prefab == null) {
			steam_prefab = App.ResourceMgr.LoadRes("VFX/vfx_steam") as GameObject;
		}
		if (pbar_wrapper == null) {
			GameObject inst = (GameObject)Instantiate(pbar_prefab);
			pbar_wrapper = inst.GetComponent<ProgressWrapper>();
			inst.transform.position = this.gameObject.transform.position 
				+ new Vector3(Owner.Config.pbarOffsetX, Owner.Config.pbarOffsetY, 0);
			inst.name = "pbar "+this.gameObject.name;
			pbar_wrapper.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// StartPlayAnim and StopPlayAnim are called only from ShowPBar and HidePBar, so the animation
	/// runs while the bar shows.
	/// </summary>
	public void ShowPBar()
	{
		pbar_wrapper.gameObject.SetActive(true);
		StartPlayAnim();
	}

	public void HidePBar()
	{
		pbar_wrapper.gameObject.SetActive(false);
		StopPlayAnim();
	}

	public void ShowSteam()
	{
		// Created on first use and parented here so it follows the equipment.
		if (vfx_steam == null) {
			vfx_steam = (GameObject)Instantiate(steam_prefab);
			vfx_steam.transform.parent = this.transform;	
			vfx_steam.transform.localPosition = Vector3.zero;
		}
		vfx_steam.SetActive(true);
	}

	public void HideSteam()
	{
		vfx_steam.SetActive(false);
	}

	public void OnFinishCurrentProduction()
	{
		SetSemiProductionSprite("");
		if (Owner.Config.bAutoProductDish) {
			HidePBar();
		}

		if (Owner.Config.bHeater) {
			HidePBar();
			HideSteam();
		}
	}
	
	public void OnStartProduction()
	{
		if (Owner.Config.bAutoProductDish) {
			ShowPBar();
		}

		// Auto equipment shows only the bar; heaters show the bar and steam.
		if (Owner.Config.bHeater) {
			ShowPBar();
			ShowSteam();
		}
	}

	/// <summary>
	/// Loads frames 1 to workingAnimFrames from paths like Sprites/&lt;shop
	/// type&gt;/Equipments/Equipment_&lt;id&gt;_&lt;level&gt;_Anim_1. A missing frame is logged and
	/// not added.
	/// </summary>
	void CacheAnimSprites()
	{
		totalAnimFrame = owner.Config.workingAnimFrames;
		for (int i = 1; i <= totalAnimFrame; ++i)
		{
			string shop_type = BattleMgr.Instance.CurrentShop.type+"";
			Sprite spr = Resources.Load<Sprite>("Sprites/" + shop_type + "/Equipments/Equipment_" + owner.Config.id + "_"+owner.Level+"_Anim_" + i);
			if (spr != null)
			{
				animSprites.Add(spr);
			}
			else{
				Logger.LogError("缓存动画出错！"+owner.Config.name+" lv "+owner.Level+" 帧："+i);
			}
		}
	}
	
	// Use this for initialization
	void Start () {
		// Runs after Owner is assigned, so paths can use its id and level. CreatePBar runs last,
		// and Update relies on the bar it creates.
		body = this.gameObject.transform.Find("body");
		if (body != null) {
			equipmentSprite = body.GetComponent<dishImage>();

			string shop_type = BattleMgr.Instance.CurrentShop.type+"";
			string path = "Sprites/"+shop_type+"/Equipments/Equipment_"+Owner.Config.id+"_"+Owner.Level;

			equipmentSprite.Init(path);
			
			CacheAnimSprites();
		}

		if (semi_prefab == null) {
			semi_prefab = App.ResourceMgr.LoadRes("Prefab/Misc/semi_prefab2D") as GameObject;
		}
		production = this.gameObject.transform.Find("production");
		if (production != null) {
			GameObject inst = (GameObject)Instantiate(semi_prefab);
			BoxCollider bc = inst.GetComponent<BoxCollider>();
			BoxCollider rbc = semi_prefab.GetComponent<BoxCollider>();
			
			bc.center = rbc.center;
			bc.size = rbc.size;
			
			semi_production = inst.transform;
			semi_production.parent = production;
			float posY = 0.0f;
			float posX = 0.0f;
			
			// The ice maker places its product with its own offset. The position is saved so a
			// cleared product snaps back there after being dragged.
			if (owner.Config.id == GameConfig.EquipmentId_IceMaker) {
				posX = 0.006f;
				posY = 0.08f;
			}
			semi_production.localPosition = new Vector3(posX,posY,0);
			semi_pos = semi_production.localPosition;
			semi_production.localRotation = Quaternion.identity;
			semi_production.localScale = new Vector3(1,1,1);
			
			semiComp = inst.GetComponent<SemiComp>();
			semiComp.Owner = this;
			// The semi product is draggable only for dishes completed by dragging into a
			// container.
			if (!Owner.Config.bDragIntoContainerToComplete) {
				semiComp.CanDrag = false;
			}
			semiComp.gameObject.SetActive(false);
		}

		CreatePBar();
	}

	// Update is called once per frame
	void Update () {
		// While visible, the bar tracks the production's time ratio every frame.
		if (pbar_wrapper.gameObject.activeSelf) {
			pbar_wrapper.SetRatio(owner.CurProduction.TimeRatio);
		}

		UpdateAnimation();
	}
	private void UpdateAnimation()
	{
        if (bPlayingAnim == false) return;
        
        playingAnimTime += Time.deltaTime;
        // When elapsed time reaches workingAnimInterval, the next frame shows and the timer
        // restarts at zero, wrapping after the last frame: with 3 frames the order is 1, 2, 3, 1.
        if (playingAnimTime >= owner.Config.workingAnimInterval)
        {
            //下一帧
			currentAnimFrame++;
			playingAnimTime = 0;
			if (currentAnimFrame > totalAnimFrame)
			{
				//循环
				currentAnimFrame = 1;
			}

			equipmentSprite.SetSprite(animSprites[currentAnimFrame-1]);
        }
	}

	private void StartPlayAnim()
	{
		// Equipment without frames never enters the playing state.
		if (totalAnimFrame <= 0) return;
        
		currentAnimFrame = 1;
        playingAnimTime = 0.0f;
        bPlayingAnim = true;
	}
	
	private void StopPlayAnim()
	{
        bPlayingAnim = false;
		string shop_type = BattleMgr.Instance.CurrentShop.type+"";
		string path = "Sprites/"+shop_type+"/Equipments/Equipment_"+Owner.Config.id+"_"+Owner.Level;
		
		// Restores the static equipment sprite.
		equipmentSprite.Init(path);
	}
	
	/// <summary>
	/// A non-empty id shows sprite semi_&lt;id&gt;, or failed_&lt;id&gt; for burnt food, and names
	/// the object the same. An empty id hides it and moves it back to its saved position. Nothing
	/// happens without a production child.
	/// </summary>
	public void SetSemiProductionSprite(string ID, bool bFoodFailed = false)
	{
		if (semiComp != null) {
			if (ID.Length > 0) {
				string prefix = "semi_";
				if (bFoodFailed) {
					prefix = "failed_";
				}
				semiComp.InitSprite(prefix+ID);
				semiComp.gameObject.SetActive(true);
				semiComp.gameObject.name = prefix+ID;
				return;
			} else {
				semiComp.gameObject.SetActive(false);
				semiComp.gameObject.transform.localPosition = semi_pos;
			}
		}
	}

	void OnMouseUpAsButton() {
		// Clicks that land on an NGUI element other than the root are ignored.
		if (UICamera.hoveredObject != null 
		    && UICamera.hoveredObject.GetComponent<UIRoot>() == null)
			return;
		
		if (App.Game.NewbieGuideMgr.IsDongGuideOfExclusiveClick == true) {
			return;
		}
		
		if (owner.Config == null || !owner.Config.bAutoProductDish) {
			return;
		}
		
		if (!BattleMgr.Instance.IsFighting()) {
			return;
		}
		
		// Scales up to 1.2 over 0.2 s; the named callback OnTweenComplete then scales back to 1.
		iTween.ScaleTo(gameObject, iTween.Hash( "scale", new Vector3(1.2f, 1.2f, 1.2f), "easetype",
		                                       iTween.EaseType.easeInOutCubic, "time", 0.2f, "oncomplete", "OnTweenComplete"));
		
		if (owner != null) {
			owner.StartAutoProduct();
		}
		if( NewbieGuideMgr.CheckNewbieGuide(this.gameObject.name))
		{
			Logger.Log("ng step done!");
		}
		
	}
	
	void OnTweenComplete()
	{
		iTween.ScaleTo(gameObject, iTween.Hash( "scale", new Vector3(1, 1, 1), "easetype",
		                                       iTween.EaseType.easeInOutCubic, "time", 0.2f));
	}
	
	void OnMouseDrag()
	{
		if (App.Game.NewbieGuideMgr.IsDongGuideOfExclusiveClick == true) {
			return;
		}
		if (owner.Config.bAutoProductDish) {
			// Requires that nothing is being dragged, so a held drag does not create a new dish on
			// every OnMouseDrag call.
			if (owner.Config.bProductionTakeNoTime && (App.Game.LogicSceneMgr.OperationMgr as BattleOperationMgr).ObjDragging == null) {
				owner.CreateProductInNoTime();
			}
		}
	}

	public int GetSortingLayer()
	{
		return this.equipmentSprite.bodyLayer.sortingOrder;
	}

	#region property
	public Equipment Owner {
		get {
			return owner;}
		set {
			owner = value;}
	}

	#endregion
}
