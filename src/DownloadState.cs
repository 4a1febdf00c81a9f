/*
 * Handles resource bundle updates before login. Enter goes straight to BundleLoadOver, which
 * builds the building UI and queues the login state behind the loading state. StartDownload is the
 * full download path. It fetches the server checksum bundle and compares it with the local
 * checksums. It then requests each outdated bundle and marks it done in OnSingleBundleDownloaded,
 * saving checksums each time. Once all are done, Update calls BundleLoadOver after a short delay.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;


internal class DownLoadStateParam : GameStateParam
{
    public DownLoadStateParam()
    {

    }
}

public class DownloadState : GameState
{
    /// <summary>
    /// Update finishes only when both the version check and the download are flagged over.
    /// </summary>
    private bool versionCheckOver = false;
    private bool downloadOver = false;
    private List<BundleElement> needDownloadBundles;
    private float timer = 0;
    private const float maxTime = 2.0f;
    private float downloadProcess = 0;
    private int downloadChecksumNum = 0;
    private int remainBundleNum;

    public static GameObject ToolTips;

    public DownloadState(int id) : base(id)
    {
        needDownloadBundles = new List<BundleElement>();
    }



    public override void Enter(GameStateParam param)
    {
        Debug.LogWarning("res DownloadState State Begin...");
        UIDebugger.UpdateUIDebugString("downloading", 1);
        App.Game.LogicSceneMgr.SetOpMgr(null);

        // Enter skips downloading and moves straight on to login.
        BundleLoadOver();
    }

    private void InitCubePrefabs()
    {
        // Each resource is optional; one that is missing is skipped, and the others still register
        // under their keys.
        UnityEngine.Object cube1 = Resources.Load("Prefab/BattleFieldGridShine");
        if (cube1 != null)
        {
            App.Game.CubePrefabMgr.AddPrefab("common", cube1);
        }

        UnityEngine.Object cube2 = Resources.Load("Prefab/BattleField1GridShine");
        if (cube2 != null)
        {
            App.Game.CubePrefabMgr.AddPrefab("cross", cube2);
        }

        UnityEngine.Object cube3 = Resources.Load("Prefab/BattleField2GridShine");
        if (cube3 != null)
        {
            App.Game.CubePrefabMgr.AddPrefab("circle", cube3);
        }

        UnityEngine.Object cube4 = Resources.Load("Prefab/BattleFieldDiamondGridShine");
        if (cube4 != null)
        {
            App.Game.CubePrefabMgr.AddPrefab("diamond", cube4);
        }
        
        UnityEngine.Object trail1 = Resources.Load("Prefab/Trails/Cube_Trail_1");
        if (trail1 != null)
        {
            App.Game.CubePrefabMgr.AddTrail("trail_1", trail1);
        }

        UnityEngine.Object cubeLava = Resources.Load("Prefab/BattleFieldGridLava");
        if (cubeLava != null)
        {
            App.Game.CubePrefabMgr.AddPrefab("lava", cubeLava);
        }

        UnityEngine.Object cubeGrid = Resources.Load("Grids/Textures/commonGrid_tex");
        if (cubeGrid != null)
        {
            App.Game.CubePrefabMgr.AddPrefab("commonGrid_tex", cubeGrid);
        }

        cubeGrid = Resources.Load("Grids/Textures/basicGrid_tex");
        if (cubeGrid != null)
        {
            App.Game.CubePrefabMgr.AddPrefab("basicGrid_tex", cubeGrid);
        }

        cubeGrid = Resources.Load("Grids/Textures/diamondGrid_tex");
        if (cubeGrid != null)
        {
            App.Game.CubePrefabMgr.AddPrefab("diamondGrid_tex", cubeGrid);
        }

        // These names are assigned even when the matching prefab failed to load above.
        App.Game.CubePrefabMgr.CubePrefabNameForLocalPlayer = "diamond";
        App.Game.CubePrefabMgr.CubePrefabNameForRemotePlayer = "common";
    }

    public void StartDownload()
    {
        Debug.LogWarning("start download");
        versionCheckOver = true;
        downloadOver = false;
        timer = 0;
        // Clearing the list stops a repeated StartDownload from queuing the same bundles twice.
        needDownloadBundles.Clear();

        // get checksum file from server 
        App.WWWFileMgr.LoadWWWFile(ResMgr.RemoteBundlePath + App.BundleChecksumMgr.GetChecksumData(BundleCheckModule.eBasic).GetChecksumBundleName(), new WWWListener(this.OnChecksumDownloaded));
        downloadProcess = 0;
    }

    private void OnChecksumDownloaded(WWW www)
    {
        //1. download latest version checksum and get new bundles
        string fileName = App.BundleChecksumMgr.GetChecksumData(BundleCheckModule.eBasic).GetChecksumFileName();
        Debug.LogWarning("OnChecksumDownloaded " + fileName);
        // The checksum bundle's main asset must be a TextAsset holding the server checksum text.
        TextAsset obj = www.assetBundle.mainAsset as TextAsset;
        Debug.LogWarning("asset: " + obj.text);

        App.BundleChecksumMgr.GetChecksumData(BundleCheckModule.eBasic).SetServerChecksumDic(obj.text);

        // Unloads the bundle and its loaded assets once the text has been handed to
        // SetServerChecksumDic.
        www.assetBundle.Unload(true);

        List<BundleElement> bundleList = App.BundleChecksumMgr.GetChecksumData(BundleCheckModule.eBasic).ComputeNeedDownLoadBundles();
        Debug.LogWarning("bundle list " + bundleList.Count);
        needDownloadBundles.AddRange(bundleList);
        // When nothing needs downloading, the method finishes at once instead of waiting for
        // Update.
        remainBundleNum = needDownloadBundles.Count;
        if (remainBundleNum == 0)
        {
            BundleLoadOver();
            return;
        }

        Debug.Log("Start download new bundles, bunlde number: " + remainBundleNum);
        string bundleStr = string.Empty;
        // One request goes out per bundle, all at once; bundleStr only collects their names.
        foreach (BundleElement e in needDownloadBundles)
        {
            bundleStr += e.bundleName + "          ";


            App.WWWFileMgr.LoadWWWFile(GetFileURL(e.bundleName), new WWWListener(this.OnSingleBundleDownloaded));
        }
    }

    private void OnSingleBundleDownloaded(WWW www)
    {
        // Matched by the URL's file name, e.g. RemoteBundlePath plus ui.bundle gives ui.bundle,
        // which is compared with bundleName.
        string fileName = Path.GetFileName(www.url);
        Debug.Log("load bundle : " + fileName);

        int over = 0;
        string tmpString = string.Empty;
        foreach (BundleElement e in needDownloadBundles)
        {
            if (e.bundleName == fileName)
            {
                e.isDownloaded = true;
                tmpString += "[00ff00]" + e.bundleName + "[-]          ";
            }
            if (e.isDownloaded)
            {
                over++;
            }
            else
            {
                if (App.WWWFileMgr.IsDownloading(GetFileURL(e.bundleName)))
                    tmpString += "[ffff00]" + e.bundleName + "[-]          ";
                else
                    tmpString += e.bundleName + "          ";
            }
        }


        // Checksums are written to disk after each finished bundle, not only at the end.
        App.BundleChecksumMgr.GetChecksumData(BundleCheckModule.eBasic).SaveChecksumToDisk();

        // Counts flags, not callbacks, so 3 of 4 done gives 0.75, and a repeated callback for the
        // same bundle is not counted twice.
        downloadProcess = (float)over / (float)needDownloadBundles.Count;
        if (needDownloadBundles.Count == over)
        {
            downloadOver = true;
        }
    }

    private string GetFileURL(string fileName)
    {
        return ResMgr.RemoteBundlePath + fileName;
    }

    public override void Exit()
    {
    }

    public void BundleLoadOver()
    {
        GUIFrameFact.BuildBuildingUI();

        SwitchToLoginFrame();
    }

    public void SwitchToLoginFrame()
    {
        Debug.LogWarning("res loaded, now goto login state");
        App.Game.GameStateMgr.PushWaitingState(GameStateID.ST_LOGIN, new LoginStateParam());
        App.Game.GameStateMgr.SwitchTo(GameStateID.ST_LOADING, new LoadingStateParam("loading", GameStateID.ST_LOGIN));
    }

    public override void Update()
    {
        if (versionCheckOver && downloadOver)
        {
            timer += Time.deltaTime;
            // Fires on the first frame where the accumulated time passes 0.01 s; resetting
            // downloadOver makes it fire only once.
            if (timer > 0.01f)
            {
                Debug.LogWarning("load over");

                downloadOver = false;
                BundleLoadOver();
            }
        }
    }
}
