/*
 * Drives the player character screen from four GUI messages, each ignored unless the frame is
 * active. Skill clicks and the more-skills hint are passed to the wrapper's ShowSkillInfo and
 * ShowMoreSkill. Close swaps back to the main UI frame, and exit clears game data and returns to
 * login through the loading state. Activation during the newbie guide, in year 1, month 1, asks
 * the wrapper to advance the guide after a delay.
 */
using UnityEngine;

public class PlayerCharacterFrame : GUIFrame
{
	public PlayerCharacterFrame(int id) : base(id)
	{
		this.isModal = false;
		this.haveShowAnimation = false;
		this.bFadeBeforeActive = true;
	}

	public override void Active()
	{
		base.Active();
	}

	public override void DeActive()
	{
		base.DeActive();
	}

	internal override void RegisterHandlers(GUIMsgMgr mgr)
	{
		base.RegisterHandlers(mgr);
		mgr.RegisterHandler(SysUtil.StringToHash("ClosePlayerCharacterMsg"), new GUIMsgMgr.GUIMsgHandler(this.HandleCloseMessage));
		mgr.RegisterHandler(SysUtil.StringToHash("ExitGameMsg"), new GUIMsgMgr.GUIMsgHandler(this.HandleExitGameMessage));
		mgr.RegisterHandler(SysUtil.StringToHash("ClickSkillMsg"), new GUIMsgMgr.GUIMsgHandler(this.HandleClickSkillMsg));
		mgr.RegisterHandler(SysUtil.StringToHash("PlayerShowMoreSkillHintMsg"), new GUIMsgMgr.GUIMsgHandler(this.HandleMoreSkillMsg));
	}

	internal override void UnRegisterHandlers(GUIMsgMgr mgr)
	{
		base.UnRegisterHandlers(mgr);
		mgr.UnRegisterHandler(SysUtil.StringToHash("ClosePlayerCharacterMsg"), new GUIMsgMgr.GUIMsgHandler(this.HandleCloseMessage));
		mgr.UnRegisterHandler(SysUtil.StringToHash("ExitGameMsg"), new GUIMsgMgr.GUIMsgHandler(this.HandleExitGameMessage));
		mgr.UnRegisterHandler(SysUtil.StringToHash("ClickSkillMsg"), new GUIMsgMgr.GUIMsgHandler(this.HandleClickSkillMsg));
		mgr.UnRegisterHandler(SysUtil.StringToHash("PlayerShowMoreSkillHintMsg"), new GUIMsgMgr.GUIMsgHandler(this.HandleMoreSkillMsg));
	}

	private void HandleCloseMessage(GUIMsg msg)
	{
		if (!this.IsActive)
		{
			return;
		}
		App.Game.GUIFrameMgr.DeActive(GUIFrameID.PlayerCharacterFrame, false);
		App.Game.GUIFrameMgr.Active(GUIFrameID.MainUIFrame);
	}

	private void HandleClickSkillMsg(GUIMsg msg)
	{
		if (!this.IsActive)
		{
			return;
		}
		if (App.Game.NewbieGuideMgr.IsDoingGuide)
		{
			// The step advances only on world date year 1, month 1, day 5; the wrapper's
			// InitSkills makes the same check.
			if (App.Game.World.Year == 1 && App.Game.World.Month == 1 && App.Game.World.Day == 5)
			{
				App.Game.NewbieGuideMgr.NextStep();
			}
		}
		// The sender must send a QuickParamMsg whose _int is the skill ID.
		QuickParamMsg quickParamMsg = msg as QuickParamMsg;
		base.CallWapperFunction("ShowSkillInfo", quickParamMsg._int);
	}

	private void HandleMoreSkillMsg(GUIMsg msg)
	{
		if (!this.IsActive)
		{
			return;
		}
		base.CallWapperFunction("ShowMoreSkill", null);
	}

	private void HandleExitGameMessage(GUIMsg msg)
	{
		if (!this.IsActive)
		{
			return;
		}
		Logger.Log("退出游戏");
		// The cast needs the active state to be a BuildState. Login is queued as the waiting state
		// before the switch to loading, whose parameter also names ST_LOGIN.
		DataSysFact.Clear(App.Game.DataMgr);
		(App.Game.GameStateMgr.ActiveState as BuildState).Release();
		App.Game.GUIFrameMgr.DeActive(GUIFrameID.PlayerCharacterFrame, false);
		App.Game.GameStateMgr.PushWaitingState(GameStateID.ST_LOGIN, new LoginStateParam());
		App.Game.GameStateMgr.SwitchTo(GameStateID.ST_LOADING, new LoadingStateParam("loading", GameStateID.ST_LOGIN, true));
	}

	public override void OnActivated()
	{
		base.OnActivated();
		if (App.Game.NewbieGuideMgr.IsDoingGuide)
		{
			if (App.Game.World.Year == 1 && App.Game.World.Month == 1)
			{
				base.CallWapperFunction("PendingDoNextNBStep", null);
				return;
			}
		}
	}
}
