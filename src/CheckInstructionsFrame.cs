/// <summary>
/// A modal frame with a show animation that lists instructions. Each activation has its wrapper run
/// RefreshUI. The close message is registered and unregistered under the same hashed name, and it
/// deactivates the frame only while the frame is active.
/// </summary>
public class CheckInstructionsFrame : GUIFrame
{
	public CheckInstructionsFrame(int id) : base(id)
	{
		this.isModal = true;
		this.haveShowAnimation = true;
	}

	public override void Active()
	{
		base.Active();
		base.CallWapperFunction("RefreshUI", null);
	}

	internal override void RegisterHandlers(GUIMsgMgr mgr)
	{
		base.RegisterHandlers(mgr);
		mgr.RegisterHandler(SysUtil.StringToHash("CloseCheckInstructionsMsg"), new GUIMsgMgr.GUIMsgHandler(this.HandleCloseMessage));
	}

	internal override void UnRegisterHandlers(GUIMsgMgr mgr)
	{
		base.UnRegisterHandlers(mgr);
		mgr.UnRegisterHandler(SysUtil.StringToHash("CloseCheckInstructionsMsg"), new GUIMsgMgr.GUIMsgHandler(this.HandleCloseMessage));
	}

	private void HandleCloseMessage(GUIMsg msg)
	{
		if (!this.IsActive)
		{
			return;
		}
		App.Game.GUIFrameMgr.DeActive(GUIFrameID.CheckInstructionsFrame, false);
	}
}
