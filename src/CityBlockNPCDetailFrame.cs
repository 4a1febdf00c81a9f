/*
 * Opens and closes a detail panel for one character, held in the static info field. The
 * constructor turns off scene blur and the show animation. RegisterHandlers and UnRegisterHandlers
 * hook and unhook the same four hashed message names, and each handler ignores messages while the
 * frame is inactive. Closing does nothing more while a dating or instance detail frame is open;
 * otherwise it re-enables phone tabs, or reopens CityBlockFrame when no phone frame is active.
 */
using UnityEngine;
using Sandbox;


public class CityBlockNPCDetailFrame : GUIFrame {

	/// <summary>
	/// Static, so it is shared by all instances; the bag handler hands it on as the bag's owner.
	/// </summary>
	public static Sandbox.Character info;

	public CityBlockNPCDetailFrame(int id) : base(id) {
		needBlurScene = false;
		haveShowAnimation = false;
	}


	public override void Active () {
		base.Active ();
	}


	internal override void RegisterHandlers(GUIMsgMgr mgr) {
		base.RegisterHandlers(mgr);
		// Names are hashed with SysUtil.StringToHash, and each must match its entry in
		// UnRegisterHandlers so the handler is removed.
		mgr.RegisterHandler(SysUtil.StringToHash("BtnCloseCityNPCDetailMsg"), HandleBtnCloseCityNPCDetailMsg);
		mgr.RegisterHandler(SysUtil.StringToHash("ShowNPCLogMsg"), HandleBtnShowNPCLogMsg);
		mgr.RegisterHandler(SysUtil.StringToHash("ShowNPCBagMsg"), HandleBtnShowNPCBagMsg);
		mgr.RegisterHandler(SysUtil.StringToHash("ClickSkillMsg"), HandleClickSkillMsg);
	}
	
	internal override void UnRegisterHandlers(GUIMsgMgr mgr) {
		base.UnRegisterHandlers(mgr);
		mgr.UnRegisterHandler(SysUtil.StringToHash("BtnCloseCityNPCDetailMsg"), HandleBtnCloseCityNPCDetailMsg);
		mgr.UnRegisterHandler(SysUtil.StringToHash("ShowNPCLogMsg"), HandleBtnShowNPCLogMsg);
		mgr.UnRegisterHandler(SysUtil.StringToHash("ShowNPCBagMsg"), HandleBtnShowNPCBagMsg);
		mgr.UnRegisterHandler(SysUtil.StringToHash("ClickSkillMsg"), HandleClickSkillMsg);
	}


	void HandleBtnCloseCityNPCDetailMsg(GUIMsg msg) {
		if (!this.IsActive)
			return ;
		App.Game.GUIFrameMgr.DeActive(GUIFrameID.CityBlockNPCDetailFrame,false);
		if(App.Game.GUIFrameMgr.IsActive(GUIFrameID.DatingAtBuildingFrame)|| App.Game.GUIFrameMgr.IsActive(GUIFrameID.InstanceDetail)){
		
		}else{
		  	if(App.Game.GUIFrameMgr.IsActive(GUIFrameID.PhoneFrame)){
				// When the phone frame is open, tab changes are re-enabled instead of reopening
				// CityBlockFrame.
				PhoneFrame.Instance.EnableTabChange(true);
			}else{
				App.Game.GUIFrameMgr.Active (GUIFrameID.CityBlockFrame);
			}
		}

	}

	void HandleBtnShowNPCLogMsg(GUIMsg msg) {
		if (!this.IsActive)
			return ;
		// The wrapper prepares the log by name before NPCLogFrame is activated.
		CallWapperFunction("ShowNPCLog");
		App.Game.GUIFrameMgr.Active (GUIFrameID.NPCLogFrame);
	}

	void HandleBtnShowNPCBagMsg(GUIMsg msg) {
		if (!this.IsActive)
			return ;

		// bagOwner is set before BagFrame is activated so the bag opens for this character.
		BagFrame.instance.bagOwner = CityBlockNPCDetailFrame.info;

		App.Game.GUIFrameMgr.Active (GUIFrameID.BagFrame);
	}

	void HandleClickSkillMsg(GUIMsg msg) {
		if (!this.IsActive)
			return ;
		// The skill index sent to ShowSkillInfo is the message's _int field.
		QuickParamMsg gesMsg = msg as QuickParamMsg;
		CallWapperFunction ("ShowSkillInfo", gesMsg._int);
	}
}
