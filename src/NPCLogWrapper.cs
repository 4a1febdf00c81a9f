/*
 * Fills a grid with one label for each string in the log of CityBlockNPCDetailFrame.info whenever
 * the frame calls RefreshUI, replacing any earlier rows.
 */
using UnityEngine;
using System.Collections.Generic;

public class NPCLogWrapper : MonoBehaviour
{
    public UIGrid ListGrid;
    public GameObject ListPrefab;
    
    private void RefreshUI()
    {
        InitLogList();
    }

    void InitLogList()
    {
        // Without info, the earlier rows are kept.
        if (CityBlockNPCDetailFrame.info == null)
        {
            return;
        }

        for (int i = ListGrid.transform.childCount - 1; i >= 0; i--)
        {
            Transform child = ListGrid.transform.GetChild(i);
            // Rows are detached before Destroy, which only takes effect at the end of the frame,
            // so Reposition below does not lay out the dying rows.
            child.parent = null;
            Destroy(child.gameObject);
        }

        List<string> logs = CityBlockNPCDetailFrame.info.log;
        foreach (string val in logs)
        {
            AddLogItem(val);
        }

        ListGrid.Reposition();

        Vector2 CliperSize = NGUITools.FindInParents<UIPanel>(ListGrid.gameObject).GetViewSize();
        // vertical reposition
        if (ListGrid.arrangement == UIGrid.Arrangement.Vertical &&
            ListGrid.pivot == UIWidget.Pivot.Top)
        {
            Vector3 pos = ListGrid.transform.localPosition;
            // A top-pivot vertical list is moved to half the view height; for example, a 600-high
            // view puts the grid at y 300.
            float posTemp = CliperSize.y * 0.5f + 0f;
            ListGrid.transform.localPosition = new Vector3(pos.x, posTemp, pos.z);
        }
    }

    void AddLogItem(string str)
    {
        GameObject go = (GameObject)GameObject.Instantiate(ListPrefab);

        go.GetComponent<UILabel>().text = str;

        go.transform.parent = ListGrid.transform;
        // Assigning parent keeps world scale, so local scale is reset to 1.
        go.transform.localScale = new Vector3(1f, 1f, 1f);
    }
}
