/*
 * Fills the bag grid once, at Start. RefreshUI lists the player's own character's bag when
 * BagFrame.instance.bagOwner is null, and that owner's bag otherwise. It adds one item object per
 * entry and shows the empty-bag note when the bag has no entries, then aligns the grid to the top
 * of its panel. BagFrame.instance, and bagOwner when another character's bag is shown, must be set
 * before Start runs.
 */
using UnityEngine;

public class BagFrameWrapper : MonoBehaviour
{
    public UIGrid itemsGrid;
    public GameObject itemPrefab;
    public UILabel lb_emptyBag;

    void Awake()
    {
        // A blank placeholder prefab makes the empty-bag note shown; the prefab's starts hidden.
        lb_emptyBag.gameObject.SetActive(false);
    }

    // Use this for initialization
    void Start()
    {
        RefreshUI();
    }

    void RefreshUI()
    {
        if (BagFrame.instance.bagOwner == null)
        {
            DataSysUser userSys = App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser;
            // itemsInBag maps an item id to its count, so the grid gets one cell per distinct id,
            // whatever the counts are.
            foreach (int bagItemId in userSys.viewUser.myCharacter.itemsInBag.Keys)
            {
                int count = userSys.viewUser.myCharacter.itemsInBag[bagItemId];
                AddItem(bagItemId, count);
            }
            if (userSys.viewUser.myCharacter.itemsInBag.Keys.Count == 0)
            {
                lb_emptyBag.gameObject.SetActive(true);
            }
        }
        else
        {
            foreach (int bagItemId in BagFrame.instance.bagOwner.itemsInBag.Keys)
            {
                int count = BagFrame.instance.bagOwner.itemsInBag[bagItemId];
                AddItem(bagItemId, count);
            }
            if (BagFrame.instance.bagOwner.itemsInBag.Keys.Count == 0)
            {
                lb_emptyBag.gameObject.SetActive(true);
            }
        }

        UIPanel panel = NGUITools.FindInParents<UIPanel>(itemsGrid.gameObject);

        Vector2 panelSize = panel.GetViewSize();
        Vector4 panelClipSize = panel.baseClipRegion;
        if (itemsGrid.arrangement == UIGrid.Arrangement.Horizontal && itemsGrid.pivot == UIWidget.Pivot.Top)
        {
            Vector3 pos = itemsGrid.transform.localPosition;
            // Puts the first row half a cell below the panel's top edge, shifted by the clip
            // region's y offset: a 400-high view, 100-high cells and offset 0 give y = 200 - 50 +
            // 0 = 150.
            float newY = panelSize.y * 0.5f - itemsGrid.cellHeight * 0.5f + panelClipSize.y;
            itemsGrid.transform.localPosition = new Vector3(pos.x, newY, pos.z);
        }

    }

    void AddItem(PBViewBagItem item)
    {
        GameObject itemGO = Instantiate(itemPrefab) as GameObject;
        itemGO.transform.parent = itemsGrid.transform;
        // Setting transform.parent keeps the world scale, so localScale is reset to 1 to keep the
        // prefab's own size under the grid.
        itemGO.transform.localScale = new Vector3(1f, 1f, 1f);
        itemGO.GetComponent<BagItem>().Initialized(item);
    }

    void AddItem(int bagItemId, int count)
    {
        GameObject itemGO = Instantiate(itemPrefab) as GameObject;
        itemGO.transform.parent = itemsGrid.transform;
        itemGO.transform.localScale = new Vector3(1f, 1f, 1f);
        itemGO.GetComponent<BagItem>().Initialize(bagItemId, count);
    }
}
