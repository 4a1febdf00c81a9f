/// <summary>
/// Playback of the last battle. Nothing in the game records one, so there is none to load and
/// callers get null.
/// </summary>
public class DataSysPlayBackData : DataSys
{
    public DataSysPlayBackData(int id) : base(id)
    {
    }

    public PlaybackData LoadPlayBackData()
    {
        return null;
    }
}
