/// <summary>
/// Guide configuration names.
/// </summary>
public class NewbieGuideCfgMgr
{
    /// <summary>
    /// Game states a guide step belongs to (NewbieGuideBlock.StateId). A story step in State2 points
    /// at a widget of the battle scene, which is placed through the camera.
    /// </summary>
    public enum State
    {
        State2 = GameStateID.ST_BATTLE,
    }
}
