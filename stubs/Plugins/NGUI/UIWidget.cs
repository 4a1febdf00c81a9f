// Stand-in for NGUI's UIWidget: a rectangle of the interface with its size, depth, colour and pivot.
// It keeps the values set on it; nothing is drawn.
using UnityEngine;

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth = 0;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public override float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	public Pivot pivot
	{
		get { return mPivot; }
		set { mPivot = value; }
	}

	// NGUI keeps a widget at least 2 units wide and high.
	public int width
	{
		get { return mWidth; }
		set { mWidth = Mathf.Max(2, value); }
	}

	public int height
	{
		get { return mHeight; }
		set { mHeight = Mathf.Max(2, value); }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	// Where the pivot sits in the rectangle: x 0 (left) .. 1 (right), y 0 (bottom) .. 1 (top).
	public Vector2 pivotOffset { get { return NGUIMath.GetPivotOffset(mPivot); } }
}
