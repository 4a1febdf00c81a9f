/// <summary>
/// Where the switching state goes: the scene to load, then the state to enter with its param.
/// With bManualClose the transition frame stays up until the target state calls ManulCloseDone.
/// </summary>
public class SwitchingStateParam : GameStateParam
{
    public enum SwitchingStyle
    {
        Fan,
    }

    public string TargetSceneName;
    public int TargetSceneGameStateID;
    public GameStateParam TargetSceneParam;
    public SwitchingStyle Style;
    public bool bManualClose;
}
