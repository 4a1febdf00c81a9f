/*
 * Shows an equipment's semi-finished product: it loads a shop-specific sprite, plays a short scale
 * pop and ignores clicks outside battle or during exclusive guides.
 */
using UnityEngine;

public class SemiComp : DraggableObj {
	EquipmentComp owner;
	void Awake() {
		DoAwake();
	}

	// Use this for initialization
	void Start () {
		DoStart();
		// Owner must be set before Start runs; slots 3 and 4 draw the body one sorting step
		// higher.
		if(owner.Owner.SlotID == 3 || owner.Owner.SlotID == 4) {
			SpriteRenderer bl = sprite.bodyLayer;
			bl.sortingOrder = bl.sortingOrder + 1;
		}
		
		if(owner.Owner.Config.id == GameConfig.EquipmentId_IceMaker) {
			App.SndMgr.Play("snd_new_cup", false);
		}
	}
	
	void OnMouseUpAsButton() {
		// A click goes on only when no NGUI widget other than the root is under the pointer.
		if(UICamera.hoveredObject != null && UICamera.hoveredObject.GetComponent<UIRoot>() == null) {
			return;
		}

		//教学剧情屏蔽设备点击功能 "指导操作=新手引导判断>0 || 指导操作=教学剧情"
		if(App.Game.NewbieGuideMgr.IsDongGuideOfExclusiveClick) {
			return;
		}

		if(!BattleMgr.Instance.IsFighting()) {
			return;
		}
		
		Logger.LogBattle("click on " + name);
	}
	
	public void InitSprite(string resName) {
		if(trans_body != null) {
			sprite = trans_body.GetComponent<dishImage>();
			if(sprite != null) {
				string path = BattleMgr.Instance.CurrentShop.type + "";
				string spName = "Sprites/"+ path + "/Semi/" + resName;
				sprite.Init(spName);

				//设置结果动画
				iTween.ScaleTo(this.gameObject,iTween.Hash("scale",new Vector3(1.2f,1.2f,1.2f),"easetype", iTween.EaseType.easeInOutCubic,"time",0.2f, "oncomplete", "OnTweenComplete"));
			}
		}
	}

	/// <summary>
	/// Called by iTween's oncomplete message after the 1.2 pop, and scales the object back to 1
	/// over 0.2 seconds.
	/// </summary>
	void OnTweenComplete() {
		iTween.ScaleTo(this.gameObject,iTween.Hash("scale",new Vector3(1f,1f,1f),"easetype", iTween.EaseType.easeInOutCubic,"time",0.2f));
	}
	
	public EquipmentComp Owner {
		get {
			return owner;
		}
		set {
			owner = value;
		}
	}
}
