/// <summary>
/// Records how a fight ended: a result type, a timeout flag, a star count and a replay.
/// InitiateJump or Initiate fills these in. Until one of them is called, the result type is win,
/// because win is the enum's zero value, and the replay is null.
/// </summary>
public class BattleResult
{
    public enum FightResultType
    {
        win,
        lose,
        retreat,
        jump,
        giveup,
    }

    private bool isTimeout = false;
    private int stars;
    private FightResultType resultType;
    private Replay playback;

    public FightResultType ResultType
    {
        get
        {
            return resultType;
        }
    }
    public bool IsLeftWin
    {
        get
        {
            return resultType == FightResultType.win;
        }
    }
    public bool IsUnfinished
    {
        get
        {
            return resultType == FightResultType.jump;
        }
    }
    public bool IsTimeout
    {
        get
        {
            return isTimeout;
        }
    }

    public Replay Playback
    {
        get
        {
            return playback;
        }
    }

    public int Stars
    {
        get
        {
            return stars;
        }
    }

    /// <summary>
    /// Marks the fight as unfinished, so IsUnfinished becomes true, and keeps the replay; the
    /// timeout flag and stars keep their earlier values.
    /// </summary>
    public void InitiateJump(Replay playback)
    {
        resultType = FightResultType.jump;
        this.playback = playback;
    }

    public void Initiate(bool isLocalWin, bool isTimeout, int starCount, Replay playback, bool bGiveup)
    {
        resultType = isLocalWin ? FightResultType.win : FightResultType.lose;
        // Giving up overrides both win and lose, so a local win with bGiveup set reports giveup
        // and IsLeftWin is false.
        if (bGiveup)
        {
            this.resultType = FightResultType.giveup;
        }
        this.isTimeout = isTimeout;
        this.playback = playback;
        this.stars = starCount;
    }
}
