/// <summary>
/// A GUI frame for the city map that, while active, answers two hashed messages. A close message
/// deactivates it and activates the main UI frame. A go-to-block message stores the chosen block in
/// CityBlockFrame.blockToShowDetail and darkens the screen; half a second later, the frame
/// deactivates itself and loads the city-block view state.
/// </summary>
public class CityMapsFrame : GUIFrame
{
    public CityMapsFrame(int id)
        : base(id)
    {
        needBlurScene = false;
        haveShowAnimation = false;
        needResBarType = ENeedResBarType.eNeed;
    }
    /// <summary>
    /// 进行消息注册
    /// </summary>
    /// <param name="mgr">管理器</param>
    override internal void RegisterHandlers(GUIMsgMgr mgr)
    {
        base.RegisterHandlers(mgr);
        // Handlers are keyed by SysUtil.StringToHash of the message name, so UnRegisterHandlers
        // must hash the same strings to remove them.
        mgr.RegisterHandler(SysUtil.StringToHash("BtnCloseCityMapMsg"), HandleBtnCloseCityMapMsg);
        mgr.RegisterHandler(SysUtil.StringToHash("Go2CityBlock"), HandleGo2CityBlockMsg);
    }
    /// <summary>
    /// 进行消息反注册
    /// </summary>
    /// <param name="mgr">管理器</param>
    override internal void UnRegisterHandlers(GUIMsgMgr mgr)
    {
        base.UnRegisterHandlers(mgr);
        mgr.UnRegisterHandler(SysUtil.StringToHash("BtnCloseCityMapMsg"), HandleBtnCloseCityMapMsg);
        mgr.UnRegisterHandler(SysUtil.StringToHash("Go2CityBlock"), HandleGo2CityBlockMsg);
    }

    private void HandleBtnCloseCityMapMsg(GUIMsg msg)
    {
        // The IsActive check makes the frame ignore these messages while it is not active.
        if (!IsActive)
            return;
        App.Game.GUIFrameMgr.DeActive(GUIFrameID.CityMapsFrame,false);
        App.Game.GUIFrameMgr.Active(GUIFrameID.MainUIFrame);
    }

    private void HandleGo2CityBlockMsg(GUIMsg msg)
    {
        if (!IsActive)
            return;
        QuickParamMsg newMsg = msg as QuickParamMsg;

        // The message must be a QuickParamMsg whose _int holds the block ID, which is looked up in
        // the city with ID 0; a block that is not found is logged.
        Sandbox.CityBlock block = App.Game.World.GetCityByID(0).GetBlockByID(newMsg._int);
        if(block == null)
        {
            Logger.LogError("无法找到city block, id: "+newMsg._int);
        }
        // The chosen block is passed on through the static CityBlockFrame.blockToShowDetail rather
        // than through the state parameters.
        CityBlockFrame.blockToShowDetail = block;

        SwitchToCityMode();
    }

    public void SwitchToCityMode(){
        App.Game.GUIFrameMgr.FadeInDarkScreen();
        // The switch waits 0.5 seconds on App.TimeClock, so the fade starts before the frame is
        // deactivated and the game state changes.
        App.TimeClock.SetTimer(0.5f, new Clock.TimeOverHandle(SwithToCityAfterTime));            
    }

    void SwithToCityAfterTime(){
        App.Game.GUIFrameMgr.DeActive(GUIFrameID.CityMapsFrame,false);
        // The city state is queued first, so the loading state, which is passed ST_VIEWCITYBLOCK, has
        // it ready as its next state.
        App.Game.GameStateMgr.PushWaitingState(GameStateID.ST_VIEWCITYBLOCK, new BuildStateParam());
        App.Game.GameStateMgr.SwitchTo(GameStateID.ST_LOADING, new LoadingStateParam("cityBlock", GameStateID.ST_VIEWCITYBLOCK, true));    
    }

    
}
