/// <summary>
/// Playback of the last battle: the replay its BattleMgr recorded, as flat length-prefixed rows
/// (the form PlaybackUtils.Decode reads). Null before any battle has finished.
/// </summary>
public class DataSysPlayBackData : DataSys
{
    public DataSysPlayBackData(int id) : base(id)
    {
    }

    public PlaybackData LoadPlayBackData()
    {
        Replay replay = BattleMgr.Instance == null ? null : BattleMgr.Instance.GetPlayback();
        if (replay == null)
        {
            return null;
        }
        PlaybackData data = new PlaybackData();
        data.versionId = replay.Version;
        data.configVersionId = replay.ConfigVersion;
        data.randomSeed = replay.RandomSeed;
        foreach (int[] row in replay.GetManipulationsData())
        {
            data.manipulationsData.Add(row.Length);
            data.manipulationsData.AddRange(row);
        }
        return data;
    }
}
