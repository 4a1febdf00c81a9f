// Stand-in for NGUI's UIToggle: an on/off state that a click flips; onChange runs with
// UIToggle.current set to the toggle that changed.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	public static UIToggle current;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] bool mIsActive = false;

	public bool value
	{
		get { return mIsActive; }
		set
		{
			if (mIsActive == value) return;
			mIsActive = value;
			UIToggle before = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = before;
		}
	}

	void OnClick()
	{
		if (enabled) value = !value;
	}
}
