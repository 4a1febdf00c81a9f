/// <summary>
/// Ids of the data systems registered in DataSysMgr; GetDataSys takes one of these.
/// </summary>
public static class DataSysID
{
    public const int User = 11;
    public const int UserSetting = 12;
    public const int Shop = 13;
    public const int PlayBack = 14;
}
