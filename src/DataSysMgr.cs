using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the data systems by id. They are built at Start, and again on the next lookup after
/// DataSysFact.NeedReBuildDataSys is set or after they were cleared.
/// </summary>
public class DataSysMgr
{
    private Dictionary<int, DataSys> dataSysDic = new Dictionary<int, DataSys>();
    private float timeToNextSec = 1f;

    public void Start()
    {
        DataSysFact.Build(this);
    }

    /// <summary>
    /// Once a second of game time, runs the systems' per-second countdowns (UpdataPerSec is not
    /// virtual, so each is called through its own type).
    /// </summary>
    public void Update()
    {
        timeToNextSec -= Time.deltaTime;
        if (timeToNextSec > 0f)
            return;
        timeToNextSec += 1f;
        foreach (DataSys ds in dataSysDic.Values)
        {
            if (ds is DataSysUser)
                (ds as DataSysUser).UpdataPerSec(1);
            else if (ds is DataSysShop)
                (ds as DataSysShop).UpdataPerSec(1);
        }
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
