/*
 * Game state for the login screen. Enter clears the scene's op manager, flags the data system for
 * rebuild, builds a label for each of the three save slots from its name and date, and opens the
 * login frame. SwitchToMainFrame fades the screen dark and, half a second later, queues the build
 * state and switches to the loading state for the main scene.
 */
using UnityEngine;

public class LoginState : GameState
{
	private float timer;

	private const float maxTime = 2f;

	public LoginState(int id)
		: base(id)
	{
	}

	public override void Enter(GameStateParam param)
	{
		Debug.Log("LoginState State Begin...");
		UIDebugger.UpdateUIDebugString("login");
		App.Game.LogicSceneMgr.SetOpMgr(null);
		DataSysFact.NeedReBuildDataSys = true;
		SaveLoadMgr.slotName1 = SaveLoadMgr.GetSaveSlotName(1) + "--" + SaveLoadMgr.GetSaveSlotDate(1);
		SaveLoadMgr.slotName2 = SaveLoadMgr.GetSaveSlotName(2) + "--" + SaveLoadMgr.GetSaveSlotDate(2);
		SaveLoadMgr.slotName3 = SaveLoadMgr.GetSaveSlotName(3) + "--" + SaveLoadMgr.GetSaveSlotDate(3);
		App.Game.GUIFrameMgr.Active(GUIFrameID.loginFrame);
	}

	public override void Exit()
	{
	}

	public void SwitchToMainFrame()
	{
		Debug.Log("logged in, now goto main state");
		App.Game.GUIFrameMgr.FadeInDarkScreen();
		App.TimeClock.SetTimer(0.5f, SwithToMainAfterTime);
	}

	private void SwithToMainAfterTime()
	{
		// The build state is queued before the switch, so it is already waiting when the loading
		// state starts loading "main".
		App.Game.GameStateMgr.PushWaitingState(GameStateID.ST_BUILDING, new BuildStateParam());
		App.Game.GameStateMgr.SwitchTo(GameStateID.ST_LOADING, new LoadingStateParam("main", GameStateID.ST_BUILDING));
	}

	public override void Update()
	{
	}
}
