/// <summary>
/// Ids of the guide sequences whose completion is saved with the player (FinishWholeGuides).
/// </summary>
public static class NewbieGuideConst
{
    public const int NGID52011 = 52011;  // take-out order
    public const int NGID52012 = 52012;  // daily task
    public const int NGID52013 = 52013;  // combo
    public const int NGID52014 = 52014;  // customer special behaviour 1
    public const int NGID52015 = 52015;  // customer special behaviour 5
    public const int NGID52016 = 52016;  // phone
    public const int NGID52017 = 52017;  // customer special behaviour 2
    public const int NGID52018 = 52018;  // bargain
}
