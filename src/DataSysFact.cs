/// <summary>
/// Makes the data systems. Build always makes fresh ones, so a new game starts from empty data.
/// </summary>
public static class DataSysFact
{
    public static bool NeedReBuildDataSys = false;

    public static void Build(DataSysMgr mgr)
    {
        NeedReBuildDataSys = false;
        mgr.Clear();
        mgr.Register(new DataSysUser(DataSysID.User));
        mgr.Register(new DataSysUserSetting(DataSysID.UserSetting));
        mgr.Register(new DataSysShop(DataSysID.Shop));
        mgr.Register(new DataSysPlayBackData(DataSysID.PlayBack));
    }

    public static void Clear(DataSysMgr mgr)
    {
        mgr.Clear();
    }
}
