// Stand-in for the InfiniteListPopulator NGUI add-on, written from the game's callers: InitTableView
// fills the list with one copy of itemPrefab per data entry (from startIndex on) under `table`,
// hands each its entry by the message InitiateByData(object), and lays the rows out. A new call
// replaces the rows of the previous one. Sections are not drawn (the game passes none).
// On a blank placeholder (which stands for a prefab) the unset itemPrefab and table are its children
// of those names; the item template is kept inactive, as a prefab asset would be.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InfiniteListPopulator : MonoBehaviour
{
	public enum InitAcimationType { NONE }

	public Transform itemPrefab;
	public UIGrid table;

	readonly List<GameObject> mRows = new List<GameObject>();

	public void InitTableView(ArrayList inDataList, List<int> inSectionsIndices = null, int inStartIndex = 0,
		InitAcimationType animType = InitAcimationType.NONE)
	{
		foreach (GameObject row in mRows)
		{
			if (row == null) continue;
			row.transform.parent = null;
			Destroy(row);
		}
		mRows.Clear();
		if (itemPrefab == null)
		{
			itemPrefab = transform.Find("itemPrefab");
			if (itemPrefab != null) itemPrefab.gameObject.SetActive(false);
		}
		if (table == null)
		{
			Transform t = transform.Find("table");
			if (t != null) table = t.GetComponent<UIGrid>();
		}
		if (inDataList == null || itemPrefab == null) return;

		GameObject parent = table != null ? table.gameObject : gameObject;
		for (int i = Mathf.Max(0, inStartIndex); i < inDataList.Count; i++)
		{
			GameObject row = NGUITools.AddChild(parent, itemPrefab.gameObject);
			row.name = "Item" + i;
			row.SetActive(true);
			row.SendMessage("InitiateByData", inDataList[i], SendMessageOptions.DontRequireReceiver);
			mRows.Add(row);
		}
		if (table != null) table.Reposition();
	}
}
