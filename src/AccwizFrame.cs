/*
 * Points a guide overlay at a target transform and shows a hint text beside it. ShowUI stores the
 * target and text, then either activates the frame, whose Active call refreshes the overlay, or
 * refreshes it directly when the frame is already open; each refresh is forwarded to the wrapper's
 * UpdateBgClip. A button click message, handled only while active, advances the guide manager to
 * its next step.
 */
using UnityEngine;

public class AccwizFrame : GUIFrame 
{
	public static AccwizFrame Instance;
	private Transform Target;
	public string hintText;

	public AccwizFrame(int id) : base(id)
	{
		needBlurScene = false;
		haveShowAnimation = false;
		haveFXAfterShown = false;

		// Set on construction so the wrapper can read hintText without a reference to this frame.
		Instance = this;
	}

	public override void Active()
	{
		base.Active();

		this.RefreshUI(Target);
	}

	internal override void RegisterHandlers(GUIMsgMgr mgr)
	{
		base.RegisterHandlers(mgr);

		mgr.RegisterHandler(SysUtil.StringToHash("OnAccwizBtnClick"), HandleOnAccwizBtnMsg);
	}

	internal override void UnRegisterHandlers(GUIMsgMgr mgr)
	{
		base.UnRegisterHandlers(mgr);

		mgr.UnRegisterHandler(SysUtil.StringToHash("OnAccwizBtnClick"), HandleOnAccwizBtnMsg);
	}

	public void RefreshUI(Transform target)
	{
		CallWapperFunction("UpdateBgClip", target);
	}

	public void ShowUI(Transform curTarget, string text)
	{
		Target = curTarget;
		this.hintText = text;
		if (!App.Game.GUIFrameMgr.IsActive(GUIFrameID.AccwizFrame))
		{
			App.Game.GUIFrameMgr.Active(GUIFrameID.AccwizFrame);
		}
		else
		{
			this.RefreshUI(curTarget);
		}
	}

	public void HideUI()
	{
		App.Game.GUIFrameMgr.DeActive(GUIFrameID.AccwizFrame);
	}

	private void HandleOnAccwizBtnMsg(GUIMsg msg)
	{
		if (!IsActive)
		{
			return;
		}

		App.Game.GUIFrameMgr.AccwizMgr.NextStep();
	}
}
