// Stand-in for NGUI's UIGrid: lays out its active children in cells of cellWidth x cellHeight, in rows
// (Horizontal) or columns (Vertical) of maxPerLine (0 = one line), placed by pivot; on Start and on
// Reposition. The game's version also names the reveal effects its cells may play
// (ECeilTweenType, CeilTweenInfo: see EffectForPartShownByOrder and the GridCeil* components).
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public enum ECeilTweenType { None, ScaleFadeIn, FadeIn, ScaleIn, MoveTwoStepIn, MoveInHorizentally, MoveInVertically }

	public class CeilTweenInfo
	{
		public float ceilTweenDuration;
		public int ceilMoveInStep;
		public float ceilTweenInterval;
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;

	void Start() { Reposition(); }

	List<Transform> GetChildList()
	{
		List<Transform> list = new List<Transform>();
		Transform myTrans = transform;
		for (int i = 0; i < myTrans.childCount; ++i)
		{
			Transform t = myTrans.GetChild(i);
			if (t && t.gameObject.activeSelf) list.Add(t);
		}
		return list;
	}

	public void Reposition()
	{
		List<Transform> list = GetChildList();
		int x = 0;
		int y = 0;
		int maxX = 0;
		int maxY = 0;

		foreach (Transform t in list)
		{
			float depth = t.localPosition.z;
			t.localPosition = (arrangement == Arrangement.Horizontal)
				? new Vector3(cellWidth * x, -cellHeight * y, depth)
				: new Vector3(cellWidth * y, -cellHeight * x, depth);
			maxX = Mathf.Max(maxX, x);
			maxY = Mathf.Max(maxY, y);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}

		if (pivot == UIWidget.Pivot.TopLeft) return;

		// Shift the block so the pivot point of the whole layout sits at the grid's origin.
		Vector2 po = NGUIMath.GetPivotOffset(pivot);
		float fx, fy;
		if (arrangement == Arrangement.Horizontal)
		{
			fx = Mathf.Lerp(0f, maxX * cellWidth, po.x);
			fy = Mathf.Lerp(-maxY * cellHeight, 0f, po.y);
		}
		else
		{
			fx = Mathf.Lerp(0f, maxY * cellWidth, po.x);
			fy = Mathf.Lerp(-maxX * cellHeight, 0f, po.y);
		}
		foreach (Transform t in list)
		{
			Vector3 pos = t.localPosition;
			pos.x -= fx;
			pos.y -= fy;
			t.localPosition = pos;
		}
	}
}
