/// <summary>
/// Page the phone opens on (PhoneFrameWrapper.openType).
/// </summary>
public enum OpenType
{
    Market = 0,
    Friend = 1,
}
