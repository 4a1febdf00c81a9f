/// <summary>
/// A non-modal frame that shows one skill's dishes, with a show animation, no scene blur and no
/// fade before activation. Each activation runs the wrapper's RefreshUI, which reads the static
/// skillCfg, so skillCfg must be set before the frame is activated. The close message deactivates
/// the frame only while it is active.
/// </summary>
public class CheckSkillDetailFrame : GUIFrame
{
	public CheckSkillDetailFrame(int id) : base(id)
	{
		this.needBlurScene = false;
		this.haveShowAnimation = true;
		this.isModal = false;
		this.bFadeBeforeActive = false;
	}

	public override void Active()
	{
		base.Active();
		base.CallWapperFunction("RefreshUI", null);
	}

	internal override void RegisterHandlers(GUIMsgMgr mgr)
	{
		base.RegisterHandlers(mgr);
		mgr.RegisterHandler(SysUtil.StringToHash("BtnCloseCheckSkillDetailMsg"), new GUIMsgMgr.GUIMsgHandler(this.HandleBtnCloseMsg));
	}

	internal override void UnRegisterHandlers(GUIMsgMgr mgr)
	{
		base.UnRegisterHandlers(mgr);
		mgr.UnRegisterHandler(SysUtil.StringToHash("BtnCloseCheckSkillDetailMsg"), new GUIMsgMgr.GUIMsgHandler(this.HandleBtnCloseMsg));
	}

	private void HandleBtnCloseMsg(GUIMsg msg)
	{
		if (!this.IsActive)
		{
			return;
		}
		App.Game.GUIFrameMgr.DeActive(GUIFrameID.ShopCheckSkillDetail, false);
	}

	public static SkillConfig skillCfg;
}
