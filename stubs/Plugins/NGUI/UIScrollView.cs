// Stand-in for NGUI's UIScrollView: content under a clipping panel that a drag moves along its
// movement axis; ResetPosition puts it back where it started.
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted }

	public Movement movement = Movement.Horizontal;

	UIPanel mPanel;
	bool mHasStart;
	Vector3 mStartPos;

	public UIPanel panel
	{
		get
		{
			if (mPanel == null) mPanel = GetComponent<UIPanel>();
			return mPanel;
		}
	}

	void Awake()
	{
		mHasStart = true;
		mStartPos = transform.localPosition;
	}

	public void ResetPosition()
	{
		if (mHasStart) transform.localPosition = mStartPos;
	}

	// Moves by the current touch's delta (see UICamera.Drag).
	public void Drag()
	{
		if (UICamera.currentTouch == null) return;
		Vector2 d = UICamera.currentTouch.delta;
		if (movement == Movement.Horizontal) d.y = 0f;
		else if (movement == Movement.Vertical) d.x = 0f;
		transform.localPosition = transform.localPosition + new Vector3(d.x, d.y, 0f);
	}
}
