using System.Collections.Generic;

/// <summary>
/// Holds the data systems by id. They are built at Start, and again on the next lookup after
/// DataSysFact.NeedReBuildDataSys is set or after they were cleared.
/// </summary>
public class DataSysMgr
{
    private Dictionary<int, DataSys> dataSysDic = new Dictionary<int, DataSys>();

    public void Start()
    {
        DataSysFact.Build(this);
    }

    public void Update()
    {
    }

    public void Shutdown()
    {
        DataSysFact.Clear(this);
    }

    public void Register(DataSys ds)
    {
        dataSysDic[ds.ID] = ds;
    }

    public void Clear()
    {
        dataSysDic.Clear();
    }

    /// <summary>
    /// Returns null for an id that has no system.
    /// </summary>
    public DataSys GetDataSys(int id)
    {
        if (DataSysFact.NeedReBuildDataSys || dataSysDic.Count == 0)
        {
            DataSysFact.Build(this);
        }
        DataSys ds = null;
        dataSysDic.TryGetValue(id, out ds);
        return ds;
    }
}
