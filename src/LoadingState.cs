/*
 * Shows the loading frame, waits a short delay, loads a scene, then hands control to the state
 * queued behind it. Enter picks the delay from the next state. Update launches the level once the
 * timer passes the delay. The level listener's callback pops the waiting state the caller pushed.
 */
using UnityEngine;

internal class LoadingStateParam : GameStateParam
{
    public string sceneName;
    public int nextState;
    public bool AutoCloseUI;

    public LoadingStateParam(string scene, int state, bool autoClose = true)
    {
        sceneName = scene;
        AutoCloseUI = autoClose;
        nextState = state;
    }

}

public class LoadingState : GameState
{

    private float totalTime = 0.1f;
    private LevelListener listener;
    private bool loadingLaunched = false;
    private bool autoClose = true;
    private LoadingStateParam lsParam;

    public LoadingState(int id) : base(id)
    {}

    public override void Enter(GameStateParam param)
    {
        Debug.Log("Loading State Begin...");

        App.Game.GUIFrameMgr.Active(GUIFrameID.LoadingFrame);
        App.Game.LogicSceneMgr.SetOpMgr(null);
        App.Game.LogicSceneMgr.Clear();

        lsParam = param as LoadingStateParam;
        loadingLaunched = false;
        timer = 0;
        // The param must be a LoadingStateParam, or lp is null and the next line throws.
        LoadingStateParam lp = param as LoadingStateParam;
        // The delay is 2 s for battle, 2 s for building unless coming from the city block view
        // (then 0), and 0.1 s otherwise.
        if (lp.nextState == GameStateID.ST_BATTLE)
            totalTime = maxTime;
        else if (lp.nextState == GameStateID.ST_BUILDING)
        {
            if (App.Game.GameStateMgr.OldActiveState == GameStateID.ST_VIEWCITYBLOCK)
                totalTime = 0.0f;
            else
                totalTime = maxTime;
        }
        else
            totalTime = 0.1f;
        LoadingFrame.instance.param = lp;

    }

    public override void Exit()
    {
        loadingLaunched = false;
        timer = 0;
        // autoClose comes from the param at launch; when it is false, the loading frame stays open
        // after Exit.
        if (autoClose)
        {
            App.Game.GUIFrameMgr.DeActive(GUIFrameID.LoadingFrame, false);
        }
    }

    private void LaunchLevel()
    {
        Debug.Log("LaunchLevel " + lsParam.sceneName);
        autoClose = lsParam.AutoCloseUI;
        // With a null scene name, nothing loads and the waiting state is never popped.
        if (lsParam.sceneName != null)
        {
            listener = new LevelListener();
            listener.callback = this.OnLevelLoaded;
            // Scenes inside a bundle go through GetLevel; all others go through LoadLevel.
            if (App.LevelMgr.IsSceneInBundle(lsParam.sceneName))
            {
                App.LevelMgr.GetLevel(lsParam.sceneName, listener);

            }
            else
            {
                App.LevelMgr.LoadLevel(lsParam.sceneName, listener);
            }
        }
    }

    private void OnLevelLoaded(string nameScene)
    {
        Mgr.PopWaitingState();
    }

    float timer = 0;
    const float maxTime = 2.0f;

    public override void Update()
    {
        // The timer is checked before it is increased, so a 0 delay launches on the second Update,
        // when the timer has grown past 0.
        if (timer > totalTime && loadingLaunched == false)
        {
            LaunchLevel();
            loadingLaunched = true;
        }
        timer += Time.deltaTime;
    }
}
