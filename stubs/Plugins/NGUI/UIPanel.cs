// Stand-in for NGUI's UIPanel: the container that draws its widgets, with its alpha, depth and
// clip region. Its view is the clip region when one is set, otherwise the whole screen in UI units.
using UnityEngine;

public class UIPanel : UIRect
{
	[SerializeField] float mAlpha = 1f;
	[SerializeField] int mDepth = 0;
	// Centre x, y and size z (width), w (height); a zero size means no clipping.
	[SerializeField] Vector4 mClipRange = Vector4.zero;

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public Vector4 baseClipRegion
	{
		get { return mClipRange; }
		set { mClipRange = value; }
	}

	public float width { get { return GetViewSize().x; } }
	public float height { get { return GetViewSize().y; } }

	public Vector2 GetViewSize()
	{
		if (mClipRange.z > 0f && mClipRange.w > 0f) return new Vector2(mClipRange.z, mClipRange.w);
		UIRoot root = NGUITools.FindInParentsOnly<UIRoot>(gameObject);
		if (root == null) return new Vector2(Screen.width, Screen.height);
		float h = root.manualHeight;
		return new Vector2(h * Screen.width / Screen.height, h);
	}
}
