using UnityEngine;

/// <summary>
/// Shows the switching frame, loads the target scene, then switches to the target state. The frame
/// closes on Exit, or with bManualClose when the target state calls ManulCloseDone.
/// </summary>
public class SwitchingState : GameState
{
    private SwitchingStateParam switchParam;
    private LevelListener listener;
    private bool waitingManualClose = false;

    public SwitchingState(int id) : base(id)
    {}

    public override void Enter(GameStateParam param)
    {
        Debug.Log("Switching State Begin...");
        switchParam = param as SwitchingStateParam;
        App.Game.LogicSceneMgr.SetOpMgr(null);
        App.Game.LogicSceneMgr.Clear();
        App.Game.GUIFrameMgr.Active(GUIFrameID.SwitchingUIFrame);

        waitingManualClose = switchParam.bManualClose;
        listener = new LevelListener();
        listener.callback = this.OnLevelLoaded;
        if (App.LevelMgr.IsSceneInBundle(switchParam.TargetSceneName))
        {
            App.LevelMgr.GetLevel(switchParam.TargetSceneName, listener);
        }
        else
        {
            App.LevelMgr.LoadLevel(switchParam.TargetSceneName, listener);
        }
    }

    private void OnLevelLoaded(string nameScene)
    {
        Mgr.SwitchTo(switchParam.TargetSceneGameStateID, switchParam.TargetSceneParam);
    }

    public override void Exit()
    {
        if (!waitingManualClose)
        {
            CloseFrame();
        }
    }

    /// <summary>
    /// Closes the frame left up by a manual-close switch; does nothing when none is waiting.
    /// </summary>
    public void ManulCloseDone()
    {
        if (waitingManualClose)
        {
            waitingManualClose = false;
            CloseFrame();
        }
    }

    private void CloseFrame()
    {
        App.Game.GUIFrameMgr.DeActive(GUIFrameID.SwitchingUIFrame, false);
    }
}
