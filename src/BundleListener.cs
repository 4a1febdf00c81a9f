/*
 * Describes one asset request for BundleMgr: the bundle, the resource name, the load mode, the
 * queue and priority, and the callback that receives the asset.
 */
using System;
using UnityEngine;

public class BundleListener : MonoBehaviour
{
    private string bundleName;
    public BundleListener.OnBundleLoaded callback;
    private string filePath;
    public bool loadAsync = true;
    public int priority;
    public int queueId;
    public string resName;

    public WWW NewWWW()
    {
        return new WWW(filePath);
    }

    public string BundleName
    {
        get
        {
            return bundleName;
        }
        set
        {
            bundleName = value;
            filePath = "file://" + ResMgr.LocalBundlePath + bundleName;
        }
    }

    public string FilePath
    {
        get
        {
            return filePath;
        }
    }

    public delegate void OnBundleLoaded(string resName, UnityEngine.Object asset);
}
