// Stand-in for NGUI's UIButton: runs its onClick list when the object is clicked.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	// The button whose onClick is running.
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	protected virtual void OnClick()
	{
		if (current == null && enabled)
		{
			current = this;
			EventDelegate.Execute(onClick);
			current = null;
		}
	}
}
