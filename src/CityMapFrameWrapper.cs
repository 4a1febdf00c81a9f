/*
 * On wake-up, creates one map item from mapItemPrefab under mapGrid, resetting its scale after
 * parenting, and then lays the grid out.
 */
using UnityEngine;

public class CityMapFrameWrapper : MonoBehaviour {
    public UIGrid mapGrid;
    public GameObject mapItemPrefab;
    void Awake()
    {
        AddMapItem(1);
        mapGrid.Reposition();
    }
    private void AddMapItem(int id)
    {
        GameObject obj = GameObject.Instantiate(mapItemPrefab) as GameObject;
        obj.transform.parent = mapGrid.transform;
        obj.transform.localScale = new Vector3(1, 1, 1);
    }

}
