/*
 * When it starts, fills a grid with one entry per block of city 0, giving each entry the block id
 * as message data and the block name as its label.
 */
using UnityEngine;

public class CityMapItem : MonoBehaviour
{
    public UIGrid grid;
    public GameObject blockPrefab;

    void Start()
    {
        RefreshUI();
    }

    public void RefreshUI()
    {
        foreach (var block in App.Game.World.GetCityByID(0).blockList)
        {
            var go = GameObject.Instantiate(blockPrefab);
            go.transform.parent = grid.transform;
            var item = go.GetComponent<CityMapBlockItem>();
            item.msg.msgData = block.blockID;
            item.name.text = block.blockName;
        }
        grid.Reposition();
    }

    /// <summary>
    /// Destroy only takes effect later in the frame. DetachChildren unparents the entries at once
    /// so Reposition no longer lays them out.
    /// </summary>
    private void ClearBlockList()
    {
        for (int i = 0; i < grid.transform.childCount; i++)
            GameObject.Destroy(grid.transform.GetChild(i).gameObject);
        grid.transform.DetachChildren();
        grid.Reposition();
    }
}
