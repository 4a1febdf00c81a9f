/// <summary>
/// Guided-tour sequences known to AccwizMgr; the value is the sequence's id.
/// </summary>
public enum EAccwizType
{
    eNone = 0,
    eTest = 1,
}
