using UnityEngine;

/// <summary>
/// Loads resources by their Resources path and holds the paths of bundles and local files. The
/// paths are set when App creates it.
/// </summary>
public class ResMgr
{
    public static string LocalBundlePath;
    public static string RemoteBundlePath;
    public static string locaResPath;

    public ResMgr()
    {
        LocalBundlePath = Application.persistentDataPath + "/bundles/";
        RemoteBundlePath = "http://game-server.example/bundles/";
        locaResPath = Application.persistentDataPath + "/";
    }

    public UnityEngine.Object LoadRes(string path)
    {
        return Resources.Load(path);
    }
}
