/*
 * Holds one BundleChecksumData per BundleCheckModule and sets the static checksum folder that all
 * of them read and write. Start must run first: it sets the path, creates the bundle and checksum
 * folders, and registers only the eBasic module.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class BundleChecksumMgr
{
    public Dictionary<BundleCheckModule, BundleChecksumData> checkSumDic = new Dictionary<BundleCheckModule, BundleChecksumData>();

    public static string LocalChecksumPath;

    public ChecksumData GetChecksum(string bundleName)
    {
        // Modules are searched in dictionary order. The first server entry found wins, and the
        // method returns null if no module has the name.
        foreach (BundleChecksumData data in checkSumDic.Values)
        {
            ChecksumData data2 = data.GetChecksum(bundleName);
            if (data2 != null)
            {
                return data2;
            }
        }
        return null;
    }

    public BundleChecksumData GetChecksumData(BundleCheckModule module)
    {
        // Throws KeyNotFoundException for a module that Start did not register.
        return checkSumDic[module];
    }

    public void InitLocalPath()
    {
        LocalChecksumPath = ResMgr.LocalBundlePath + "checksum/";
    }

    public void Shutdown()
    {
    }

    public void Start()
    {
        InitLocalPath();
        if (!Directory.Exists(ResMgr.LocalBundlePath))
        {
            Directory.CreateDirectory(ResMgr.LocalBundlePath);
        }
        if (!Directory.Exists(LocalChecksumPath))
        {
            Directory.CreateDirectory(LocalChecksumPath);
        }
        this.checkSumDic.Add(BundleCheckModule.eBasic, new BundleChecksumData("basechecksum.txt"));
    }
}
