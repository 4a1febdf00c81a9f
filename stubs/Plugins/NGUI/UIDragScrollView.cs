// Stand-in for NGUI's UIDragScrollView: a drag on this object drags the scroll view above it.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
	UIScrollView mScroll;

	void Start()
	{
		if (mScroll == null) mScroll = NGUITools.FindInParentsOnly<UIScrollView>(gameObject);
	}

	void OnDrag(Vector2 delta)
	{
		if (mScroll && NGUITools.GetActive(this)) mScroll.Drag();
	}
}
