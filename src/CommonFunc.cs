/*
 * Static helpers for searching a GameObject's hierarchy, mirroring transforms, adding a component
 * only once, and binding a button click. The searches include inactive children and the object
 * itself, because GetComponentsInChildren is called with true.
 */
using UnityEngine;

public class CommonFunc
{
	//获取指定名称的组件
	public static T GetComponentByName<T> (GameObject go, string name) where T:Component
	{
		// Returns the first exact name match in the order GetComponentsInChildren yields, or null.
		T[] ts = go.GetComponentsInChildren<T> (true);
		foreach (T t in ts)
		{
			if (t != null)
			{
				if (t.name == name)
					return t;
			}
		}
		return null;
	}

	public static T[] GetComponentsByName<T> (GameObject go) where T:Component
	{
		// Takes no name and returns every T in the hierarchy, inactive ones included.
		T[] ts = go.GetComponentsInChildren<T> (true);
		return ts;
	}

	/// <summary>
    /// 递归找子游戏物体
	/// </summary>
	public static GameObject  GetGameObjectByName(GameObject objInput,string strFindName){
		// Returns null when objInput is null or no transform has exactly that name; only the first
		// match is kept.
		GameObject objReturn = null;

		if(objInput != null){
			Transform[] arrChangeObject = objInput.GetComponentsInChildren<Transform>(true); 
			if (arrChangeObject != null)
			{
				for (int i = 0; i < arrChangeObject.Length; i++)
				{
					if (arrChangeObject[i].name == strFindName)
					{

						objReturn=arrChangeObject[i].gameObject;

						break;
					}
				}
			}
		}
		return objReturn;
	}

	/// <summary>
    /// 递归找子游戏物体集合
	/// </summary>
	public static System.Collections.Generic.List<GameObject> GetGameObjectsByName(GameObject objInput,string strFindName){
        System.Collections.Generic.List<GameObject> objReturn = new System.Collections.Generic.List<GameObject>();

		Transform[] arrChangeObject = objInput.GetComponentsInChildren<Transform>(true); 

        for (int i = 0; i < arrChangeObject.Length; i++)
        {
            // Matches by substring, so "Btn" also finds "BtnClose"; objInput must not be null
            // here.
            if (arrChangeObject[i].name.Contains(strFindName))
            {
                objReturn.Add(arrChangeObject[i].gameObject);
            }
        }
		return objReturn;
	}

	/// <summary>
	/// Mirrors a part left to right about its parent's centre: it moves to the other side and is
	/// turned over.
	/// </summary>
	public static void MirrorX(Transform t)
	{
		// Negating both the local x position and the x scale moves the part to the opposite side
		// and flips it; calling it twice restores the original.
		Vector3 pos = t.localPosition;
		pos.x = -pos.x;
		t.localPosition = pos;
		Vector3 scale = t.localScale;
		scale.x = -scale.x;
		t.localScale = scale;
	}

	/// <summary>
	/// 给物体增加单个MonoBehaviour
	/// </summary>
	public static T AddSingleComponent<T> (GameObject go) where T:Component
	{
		// Reuses an existing T, so repeated calls never stack duplicates.
		T t = go.GetComponent<T> ();
		if (t == null)
		{
			t = go.AddComponent<T> ();
		}
		return t;
	}

    public static void UAddBtnMsg(GameObject go, System.Action<GameObject> UICallBack)
    {
        UnityEngine.UI.Button btn = go.GetComponent<UnityEngine.UI.Button>();
        if (btn != null)
        {
            // Removing all listeners first leaves this callback as the only one, so binding again
            // does not fire old handlers; go is passed to the callback.
            btn.onClick.RemoveAllListeners();
            btn.onClick.AddListener(delegate() { UICallBack(go); });
        }
    }

}
