/*
 * Lists the selected shop's instance history. On RefreshUI it removes the rows from the previous
 * refresh. It then instantiates one prefab row for each ShopInstanceStatus in vs.instanceHistory
 * and fills in the instance's name and a star-count label. Finally it repositions the grid and
 * offsets it inside the panel view.
 */
using UnityEngine;

using System.Linq; // 用于 Linq

public class ShopHistoryWrapper : MonoBehaviour {
    public UIGrid instanceListGrid;
    public GameObject instanceListPrefab;

    void RefreshUI() {
        InitInstanceList();
    }

    private void InitInstanceList() {
        PBViewShop vs = ShopBrowserFrame.Instance.SelectedShop;
        // Rows of an earlier refresh are destroyed and detached, so each refresh lists the history
        // once.
        for (int i = 0; i < instanceListGrid.transform.childCount; i++) {
            Destroy(instanceListGrid.transform.GetChild(i).gameObject);
        }
        instanceListGrid.transform.DetachChildren();
        // Rows follow the order of instanceHistory. An empty history leaves the grid with no rows.
        foreach (ShopInstanceStatus instanceStatus in vs.instanceHistory) {
            GameObject ts = GameObject.Instantiate(instanceListPrefab);
            ShopInstanceItem instanceItem = ts.GetComponent<ShopInstanceItem>();
            instanceItem.instanceName.text = instanceStatus.instanceName;
            // The star value is appended to a fixed label prefix.
            instanceItem.stars.text = "星数:" + instanceStatus.stars;

            ts.transform.parent = instanceListGrid.transform;
            ts.transform.localScale = new Vector3(1, 1, 1);
        }

        instanceListGrid.Reposition();
        Vector2 viewSize = NGUITools.FindInParents<UIPanel>(instanceListGrid.gameObject).GetViewSize();
        // This offset applies only to a top-left horizontal grid. A view of 800 by 600 places the
        // grid at x = -160, y = 270, and keeps z.
        if (instanceListGrid.arrangement == UIGrid.Arrangement.Horizontal && instanceListGrid.pivot == UIWidget.Pivot.TopLeft) {
            Vector3 localPos = instanceListGrid.transform.localPosition;
			float y = viewSize.y * 0.45f;
            float x = -viewSize.x * 0.2f;
            instanceListGrid.transform.localPosition = new Vector3(x, y, localPos.z);
        }
    }
}
