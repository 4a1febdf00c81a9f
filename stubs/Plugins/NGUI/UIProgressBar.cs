// Stand-in for NGUI's UIProgressBar: a value from 0 to 1; a change runs onChange with
// UIProgressBar.current set to this bar.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	public static UIProgressBar current;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] protected float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (mValue == v) return;
			mValue = v;
			UIProgressBar before = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = before;
		}
	}
}
