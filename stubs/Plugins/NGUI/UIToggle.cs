// Stand-in for NGUI's UIToggle: an on/off state that a click flips; onChange runs with
// UIToggle.current set to the toggle that changed. As in NGUI, a toggle of a group (group != 0)
// turned on turns off the enabled others of its group, and a click leaves it on.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	static List<UIToggle> list = new List<UIToggle>();

	public static UIToggle current;

	public int group = 0;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] bool mIsActive = false;

	public bool value
	{
		get { return mIsActive; }
		set
		{
			if (mIsActive == value) return;
			if (value && group != 0)
				foreach (UIToggle other in list.ToArray())
					if (other != this && other.group == group) other.value = false;
			mIsActive = value;
			UIToggle before = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = before;
		}
	}

	void OnEnable() { list.Add(this); }

	void OnDisable() { list.Remove(this); }

	void OnClick()
	{
		if (enabled && (group == 0 || !value)) value = !value;
	}
}
