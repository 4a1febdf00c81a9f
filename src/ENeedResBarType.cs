/// <summary>
/// Whether a frame shows the top resource bar (ResBar) in its "TopArea".
/// </summary>
public enum ENeedResBarType
{
    eNotNeed,
    eNeed,
}
