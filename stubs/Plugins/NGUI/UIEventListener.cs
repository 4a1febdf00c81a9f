// Stand-in for NGUI's UIEventListener: lets code subscribe to an object's clicks.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);

	public VoidDelegate onClick;

	void OnClick()
	{
		if (onClick != null) onClick(gameObject);
	}

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent(typeof(UIEventListener)) as UIEventListener;
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}
}
