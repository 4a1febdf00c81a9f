/// <summary>
/// Creates every game state and registers it under its GameStateID.
/// </summary>
public static class GameStateFactory
{
    /// <summary>
    /// Run this before the first SwitchTo, since SwitchTo only logs an error for an id that was not
    /// registered here.
    /// </summary>
    public static void Build(GameStateMgr mgr)
    {
        // RegisterState keys each state by its ID and calls SetMgr on it, so reusing an ID
        // silently replaces the earlier state.
        mgr.RegisterState(new BootState(GameStateID.ST_BOOT));
        mgr.RegisterState(new LoadingState(GameStateID.ST_LOADING));
        mgr.RegisterState(new LoginState(GameStateID.ST_LOGIN));
        mgr.RegisterState(new DownloadState(GameStateID.ST_DOWNLOAD));
        mgr.RegisterState(new BuildState(GameStateID.ST_BUILDING));
        mgr.RegisterState(new BattleState(GameStateID.ST_BATTLE));
        mgr.RegisterState(new ViewOtherState(GameStateID.ST_VIEWCITYBLOCK));
        mgr.RegisterState(new SwitchingState(GameStateID.ST_SWITCHING));
    }
}
