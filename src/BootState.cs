/// <summary>
/// Boots the game. BootState.Enter registers strings and GUI assets, builds the permanent, bundle
/// and global UI frames, and clears the operation manager. It then queues the download state and
/// switches to loading. BootStateParam carries no data.
/// </summary>
internal class BootStateParam : GameStateParam
{
    public BootStateParam()
    {}
}

public class BootState : GameState
{
    public BootState(int id) : base(id)
    {}

    public override void Enter(GameStateParam param)
    {
        UnityEngine.Debug.Log("Boot State Begin...");
        GamePrepare();
        App.Game.LogicSceneMgr.SetOpMgr(null);
        // The download state must be queued before switching, because the loading state pops this
        // waiting state once its scene has loaded.
        App.Game.GameStateMgr.PushWaitingState(GameStateID.ST_DOWNLOAD, new DownLoadStateParam());
        LoadingStateParam lsp = new LoadingStateParam("loading", GameStateID.ST_DOWNLOAD);
        App.Game.GameStateMgr.SwitchTo(GameStateID.ST_LOADING, lsp);
    }

    public override void Exit()
    {}

    void GamePrepare()
    {
        UnityEngine.Debug.Log("Boot state, GamePrepare ");
		UIDebugger.UpdateUIDebugString("preparing", 1);

        //regist string   
        App.StringResCtrl.InitStringConf();
        RegisterGuiAssets();
        GUIFrameFact.BuildUndeadGUI();
        GUIFrameFact.BuildBundleGUI();
        GUIFrameFact.BuildGlobalUI();
    }

    void RegisterGuiAssets()
    {
        GuiAssetRegister.RegisterGuiFrameCommonAssetes();
    }


    public override void Update()
    {
    }

}
