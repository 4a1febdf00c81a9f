/// <summary>
/// Routes the company review screen's GUI messages, and every handler returns early while the frame
/// is inactive. Close goes back to the main UI frame, and the cash and shop-detail messages call
/// the wrapper's RefreshCash and RefreshCurrentShopDetails. The other buttons open the service
/// time, instructions and all-employees frames or activate a newbie guide. currentShop is the
/// shared state: the service time handler copies it into ChangeServiceTimeFrame.shopToChange before
/// opening that frame.
/// </summary>
public class ReviewCompanyFrame : GUIFrame
{
	/// <summary>
	/// Static and read by HandleChangeServiceTimeMsg; it must hold the shop before the service time
	/// button is used.
	/// </summary>
	public static Shop currentShop;

	public ReviewCompanyFrame(int id) : base(id)
	{
		this.needBlurScene = false;
		this.haveShowAnimation = false;
	}

	internal override void RegisterHandlers(GUIMsgMgr mgr)
	{
		base.RegisterHandlers(mgr);
		mgr.RegisterHandler(SysUtil.StringToHash("CloseReviewCompanyMsg"), new GUIMsgMgr.GUIMsgHandler(this.HandleCloseMsg));
		mgr.RegisterHandler(SysUtil.StringToHash("CashChangeMsg"), new GUIMsgMgr.GUIMsgHandler(this.HandleCashChangeMsg));
		mgr.RegisterHandler(SysUtil.StringToHash("RefreshCurrentShopDetailMsg"), new GUIMsgMgr.GUIMsgHandler(this.HandleRefreshCurrentShopDetailMsg));
		mgr.RegisterHandler(SysUtil.StringToHash("CheckInstructionsMsg"), new GUIMsgMgr.GUIMsgHandler(this.HandleCheckInstructionsMsg));
		mgr.RegisterHandler(SysUtil.StringToHash("ShowChangeServiceTimeUIMsg"), new GUIMsgMgr.GUIMsgHandler(this.HandleChangeServiceTimeMsg));
		mgr.RegisterHandler(SysUtil.StringToHash("ShowExplainMsg"), new GUIMsgMgr.GUIMsgHandler(this.HandleShowExplainMsg));
		mgr.RegisterHandler(SysUtil.StringToHash("CheckEmployeesMsg"), new GUIMsgMgr.GUIMsgHandler(this.HandleCheckEmployeesMsg));
	}

	internal override void UnRegisterHandlers(GUIMsgMgr mgr)
	{
		base.UnRegisterHandlers(mgr);
		mgr.UnRegisterHandler(SysUtil.StringToHash("CloseReviewCompanyMsg"), new GUIMsgMgr.GUIMsgHandler(this.HandleCloseMsg));
		mgr.UnRegisterHandler(SysUtil.StringToHash("CashChangeMsg"), new GUIMsgMgr.GUIMsgHandler(this.HandleCashChangeMsg));
		mgr.UnRegisterHandler(SysUtil.StringToHash("RefreshCurrentShopDetailMsg"), new GUIMsgMgr.GUIMsgHandler(this.HandleRefreshCurrentShopDetailMsg));
		mgr.UnRegisterHandler(SysUtil.StringToHash("CheckInstructionsMsg"), new GUIMsgMgr.GUIMsgHandler(this.HandleCheckInstructionsMsg));
		mgr.UnRegisterHandler(SysUtil.StringToHash("ShowChangeServiceTimeUIMsg"), new GUIMsgMgr.GUIMsgHandler(this.HandleChangeServiceTimeMsg));
		mgr.UnRegisterHandler(SysUtil.StringToHash("ShowExplainMsg"), new GUIMsgMgr.GUIMsgHandler(this.HandleShowExplainMsg));
		mgr.UnRegisterHandler(SysUtil.StringToHash("CheckEmployeesMsg"), new GUIMsgMgr.GUIMsgHandler(this.HandleCheckEmployeesMsg));
	}

	private void HandleRefreshCurrentShopDetailMsg(GUIMsg msg)
	{
		if (!this.IsActive)
		{
			return;
		}
		base.CallWapperFunction("RefreshCurrentShopDetails", null);
	}

	private void HandleCloseMsg(GUIMsg msg)
	{
		if (!base.IsActive)
		{
			return;
		}
		// Closing deactivates this frame and reactivates MainUIFrame, as PlayerCharacterFrame's
		// close does.
		App.Game.GUIFrameMgr.DeActive(GUIFrameID.ReviewCompanyFrame, false);
		App.Game.GUIFrameMgr.Active(GUIFrameID.MainUIFrame);
	}

	private void HandleChangeServiceTimeMsg(GUIMsg msg)
	{
		if (!base.IsActive)
		{
			return;
		}
		// Set before Active, so shopToChange already holds this shop when the service time frame
		// activates.
		ChangeServiceTimeFrame.shopToChange = ReviewCompanyFrame.currentShop;
		App.Game.GUIFrameMgr.Active(GUIFrameID.ChangeShopServiceTimeFrame);
	}

	private void HandleCashChangeMsg(GUIMsg msg)
	{
		if (!this.IsActive)
		{
			return;
		}
		// Besides IsActive, the frame manager must also report this frame active before the cash
		// refresh runs.
		if (App.Game.GUIFrameMgr.IsActive(GUIFrameID.ReviewCompanyFrame))
		{
			base.CallWapperFunction("RefreshCash", null);
		}
	}

	private void HandleCheckInstructionsMsg(GUIMsg msg)
	{
		if (!this.IsActive)
		{
			return;
		}
		App.Game.GUIFrameMgr.Active(GUIFrameID.CheckInstructionsFrame);
		// The instructions frame opens either way; the log line is written only when
		// CheckNewbieGuide returns true.
		if (NewbieGuideMgr.CheckNewbieGuide("BtnInstructions", 0))
		{
			Logger.Log("ng step done!");
		}
	}

	private void HandleCheckEmployeesMsg(GUIMsg msg)
	{
		if (!this.IsActive)
		{
			return;
		}
		App.Game.GUIFrameMgr.Active(GUIFrameID.AllEmployeesFrame);
	}

	private void HandleShowExplainMsg(GUIMsg msg)
	{
		if (!this.IsActive)
		{
			return;
		}
		App.Game.NewbieGuideMgr.ActiveGuides(52003);
	}
}
