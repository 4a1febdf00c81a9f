// Stand-in for NGUI's UICamera: the event system of the interface. Nothing is raycast here: the host
// and the tests say which object a click or a drag lands on, and UICamera delivers it as NGUI does,
// by message to the object's components (OnClick reaches the game's scripts, UIButton.onClick,
// UIEventListener.onClick and UIToggle).
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 delta;
		public GameObject current;
	}

	public static List<UICamera> list = new List<UICamera>();

	// The object under the pointer: set while an event is being delivered to it.
	public static GameObject hoveredObject;
	// The touch of the event being delivered.
	public static MouseOrTouch currentTouch;

	public int eventReceiverMask = -1;

	Camera mCam;

	public Camera cachedCamera
	{
		get
		{
			if (mCam == null) mCam = GetComponent(typeof(Camera)) as Camera;
			return mCam;
		}
	}

	void OnEnable() { list.Add(this); }
	void OnDisable() { list.Remove(this); }

	// Sends funcName (with obj, or without an argument) to every script on an active object.
	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (NGUITools.GetActive(go)) go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}

	// A click on the object: OnClick to its scripts, with the object hovered meanwhile.
	public static void Click(GameObject go)
	{
		Deliver(go, "OnClick", null, Vector2.zero);
	}

	// A drag over the object by delta: OnDrag(delta) to its scripts (a UIDragScrollView moves its scroll view).
	public static void Drag(GameObject go, Vector2 delta)
	{
		Deliver(go, "OnDrag", delta, delta);
	}

	static void Deliver(GameObject go, string funcName, object obj, Vector2 delta)
	{
		GameObject hovered = hoveredObject;
		MouseOrTouch touch = currentTouch;
		hoveredObject = go;
		currentTouch = new MouseOrTouch();
		currentTouch.current = go;
		currentTouch.delta = delta;
		try
		{
			Notify(go, funcName, obj);
		}
		finally
		{
			hoveredObject = hovered;
			currentTouch = touch;
		}
	}
}
