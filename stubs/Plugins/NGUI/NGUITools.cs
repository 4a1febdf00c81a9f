// Stand-in for NGUI's NGUITools: the helpers the game calls, plus the game's own
// GetLocalPositionRelavtiveToPanel (a widget's centre in its panel's coordinates).
using UnityEngine;

public static class NGUITools
{
	// The component on the object or its nearest parent, inactive ones included.
	public static T FindInParentsOnly<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = t.gameObject.GetComponent(typeof(T)) as T;
			if (comp != null) return comp;
		}
		return null;
	}

	// As NGUI: the object's own component first, then its parents'. When none holds one, asking the
	// object itself lets a blank placeholder (which stands for a prefab) provide it.
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		T comp = FindInParentsOnly<T>(go);
		return comp != null ? comp : go.GetComponent<T>();
	}

	public static T FindInParents<T>(Transform trans) where T : Component
	{
		return trans == null ? null : FindInParents<T>(trans.gameObject);
	}

	public static bool GetActive(Behaviour mb)
	{
		return mb && mb.enabled && mb.gameObject.activeInHierarchy;
	}

	public static bool GetActive(GameObject go)
	{
		return go && go.activeInHierarchy;
	}

	// A copy of the prefab under the parent, at its origin, on the parent's layer.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	// The UI camera drawing that layer (a camera sits on the layer it draws), else the main camera
	// if it is on it.
	public static Camera FindCameraForLayer(int layer)
	{
		foreach (UICamera uic in UICamera.list)
		{
			Camera cam = uic.cachedCamera;
			if (cam != null && cam.gameObject.layer == layer) return cam;
		}
		Camera main = Camera.main;
		return main != null && main.gameObject.layer == layer ? main : null;
	}

	// The widget's centre in the coordinates of the panel it sits in (or of its top object).
	public static Vector3 GetLocalPositionRelavtiveToPanel(UIWidget widget)
	{
		Transform wt = widget.transform;
		Vector2 po = widget.pivotOffset;
		Vector3 centre = new Vector3((0.5f - po.x) * widget.width, (0.5f - po.y) * widget.height, 0f);
		UIPanel panel = FindInParentsOnly<UIPanel>(widget.gameObject);
		Transform space = panel != null ? panel.transform : wt.root;
		return space.InverseTransformPoint(wt.TransformPoint(centre));
	}
}
