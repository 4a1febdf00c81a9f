using UnityEngine;

/// <summary>
/// Loads the assets shared by frames, once at boot before the frames are built.
/// </summary>
public static class GuiAssetRegister
{
    /// <summary>
    /// The top resource bar GUIFrameMgr copies into frames that ask for one.
    /// </summary>
    public static GameObject ResBarPrefab;

    public static void RegisterGuiFrameCommonAssetes()
    {
        ResBarPrefab = (GameObject)Resources.Load("UI/ResBar");
    }
}
