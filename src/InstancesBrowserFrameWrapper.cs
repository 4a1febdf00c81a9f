/*
 * Maintains the grids of the instance browser. It builds a fixed chapter list on wake and rebuilds
 * the instance list when a chapter is chosen. When an instance is chosen, it rebuilds a detail
 * panel with the name, a typed description and condition rows. OnChapterSelected and
 * OnInstanceSelected are reached from InstancesBrowserFrame after it stores the selection, and the
 * detail refresh reads the selected config back from that frame. Each list keeps its items so they
 * can be refreshed with the selected ID and destroyed before a rebuild.
 */
using UnityEngine;
using System.Collections.Generic;

public class InstancesBrowserFrameWrapper : MonoBehaviour
{
    // Chapters
    public UIGrid chapterGrid;
    public GameObject chapterItemPrefab;
    private List<ChapterItem> chapterItems = new List<ChapterItem>();
    
    // Instance
    public UIGrid instanceGrid;
    public GameObject instanceItemPrefab;
    private List<InstanceItem> instanceItems = new List<InstanceItem>();

    // Instance Detail
    public UILabel selectedInstance_name;
    public UIGrid selectedInstance_conditionGrid;
    public GameObject conditionPrefab;
    public UILabel selectedInstance_desc;
    private TyperEffect selectedInstance_desc_typer;

    private List<LevelConditionItem> selectedInstance_conditionItems = new List<LevelConditionItem>();
    
    private void Awake()
    {
        // The chapter list is fixed: two entries with IDs 1 and 2.
        AddChapterItem("[i]混迹街头[-]", 1);
        AddChapterItem("[i]三秦套餐[-]", 2);

        // The description label must carry a TyperEffect, because RefreshInstanceDetail writes the
        // description through it rather than setting the label text.
        selectedInstance_desc_typer = selectedInstance_desc.GetComponent<TyperEffect>();
    }

    #region chapter
    private void AddChapterItem(string name, int id) {
        GameObject obj = GameObject.Instantiate(chapterItemPrefab) as GameObject;
        ChapterItem chapterItem = obj.GetComponent<ChapterItem>();
        chapterItem.Init(name, id);
        obj.transform.parent = chapterGrid.transform;

        chapterItems.Add(chapterItem);
    }

    private void OnChapterSelected(int chapterId) {
        foreach (ChapterItem chapterItem in chapterItems) {
            chapterItem.Refresh(chapterId);
        }

        RefreshChapterInstances(chapterId);
    }
    #endregion

    #region instance
    private void RefreshChapterInstances(int chapterId) {
        foreach (InstanceItem instanceItem in instanceItems) {
            Transform t = instanceItem.transform;
            // Detaching before DestroyImmediate takes the item out of the grid at once, so the
            // Reposition that follows lays out a grid without it.
            t.parent = null;
            GameObject.DestroyImmediate(t.gameObject);
        }
        instanceGrid.Reposition();
        instanceItems.Clear();

        // The list is rebuilt with the single fixed instance 910101.
        AddInstanceItem(910101);
        instanceGrid.Reposition();
       
    }

    private void OnInstanceSelected(int instanceID) {
        foreach (InstanceItem instanceItem in instanceItems) {
            instanceItem.Refresh(instanceID);
        }

        // The frame has already checked this config for null and initialized it before calling
        // here.
        RefreshInstanceDetail(InstancesBrowserFrame.Instance.SelectedInstanceConfig);
    }

    private void RefreshInstanceDetail(InstanceConfig config) {

        InitInstanceDetailConditions(config);

        selectedInstance_name.text = "[i]" + config.name + "[-]";
        selectedInstance_desc_typer.ShowText(config.description);
    }

    private void AddInstanceItem(int id) {
        InstanceConfig instanceConfig = App.Game.GDHolder.GetInstanceConfig(id);
        if (instanceConfig == null) {
            Logger.LogError("Error! cannot find config of instance "+ id);
            return;
        }

        GameObject obj = GameObject.Instantiate(instanceItemPrefab) as GameObject;
        InstanceItem instanceItem = obj.GetComponent<InstanceItem>();
        instanceItem.Init(instanceConfig.name, id);
        obj.transform.parent = instanceGrid.transform;
        // Setting transform.parent keeps the world scale, so the local scale is reset to 1 to keep
        // the item at prefab size under the grid.
        obj.transform.localScale = new Vector3(1f, 1f, 1f);

        instanceItems.Add(instanceItem);
    }

    private void InitInstanceDetailConditions(InstanceConfig config) {

        foreach (LevelConditionItem lci in selectedInstance_conditionItems) {
            Transform t = lci.transform;
            t.parent = null;
            GameObject.DestroyImmediate(t.gameObject);
        }
        selectedInstance_conditionGrid.Reposition();
        selectedInstance_conditionItems.Clear();

        // Success conditions are listed before failure conditions, and both are added as not
        // passed.
        for (int i = 0; i < config.SuccessCheckers.Count; i++) {
            string ccText = UIUtil.ConvertLevelCondition(config.SuccessCheckers[i]);
            AddConditionItem(ccText, false);
        }
        for (int i = 0; i < config.FailureCheckers.Count; i++) {
            string fcText = UIUtil.ConvertLevelCondition(config.FailureCheckers[i]);
            AddConditionItem(fcText, false);
        }

        selectedInstance_conditionGrid.Reposition();
    }

    private void AddConditionItem(string text, bool bPass) {
        GameObject obj = GameObject.Instantiate(conditionPrefab) as GameObject;
        LevelConditionItem lci = obj.GetComponent<LevelConditionItem>();
        lci.bShowChecker = false;
        lci.Init(bPass, text, true, false);

        // Tracked so the next InitInstanceDetailConditions can destroy it.
        selectedInstance_conditionItems.Add(lci);

        obj.transform.parent = selectedInstance_conditionGrid.transform;
        obj.transform.localScale = new Vector3(1f, 1f, 1f);

    }
    #endregion
}
