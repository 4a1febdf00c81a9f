/*
 * Plays a grid-cell entrance tween on its object each time it is enabled, unless one is already
 * marked as running. CeilsAppear maps the chosen type to a cell-tween component, adds it through
 * AddSingleComponent and starts it with the duration and interval from ceilTweenInfo. With
 * bDoTweenOnce the type becomes None after the first run, so later enables return early.
 */
using System.Collections.Generic;
using UnityEngine;

public class EffectForPartShownByOrder : MonoBehaviour 
{
	public UIGrid.ECeilTweenType ceilTweenType;
	public UIGrid.CeilTweenInfo ceilTweenInfo = new UIGrid.CeilTweenInfo()
	{
		ceilTweenDuration = 0.2f,
		ceilMoveInStep = 1,
		ceilTweenInterval = 0.2f
	};
	public bool bDoTweenOnce = false;
	public float delayToShow = 0.5f;
	public List<UIWidget> parts2Show = new List<UIWidget>();

	public bool bInverse = false;

	[HideInInspector]
	public bool bExecuting = false;

	private void OnEnable()
	{
		if (!bExecuting)
		{
			CeilsAppear();
		}
	}

	protected void CeilsAppear()
	{
		if (UIGrid.ECeilTweenType.None == ceilTweenType)
		{
			return;
		}

		// Nothing in this class clears bExecuting, so OnEnable skips CeilsAppear for as long as it
		// stays true.
		bExecuting = true;

		GridCeilTweenBase gridCeilTweenBase = null;
		if (ceilTweenType == UIGrid.ECeilTweenType.ScaleFadeIn)
		{
			gridCeilTweenBase = CommonFunc.AddSingleComponent<GridCeilScaleFadeIn>(base.gameObject);
		}
		else if (ceilTweenType == UIGrid.ECeilTweenType.FadeIn)
		{
			gridCeilTweenBase = CommonFunc.AddSingleComponent<GridCeilFadeIn>(base.gameObject);
		}
		else if (ceilTweenType == UIGrid.ECeilTweenType.ScaleIn)
		{
			gridCeilTweenBase = CommonFunc.AddSingleComponent<GridCeilScaleIn>(base.gameObject);
		}
		else if (ceilTweenType == UIGrid.ECeilTweenType.MoveTwoStepIn)
		{
			gridCeilTweenBase = CommonFunc.AddSingleComponent<GridCeilMoveTwoStepIn>(base.gameObject);
		}
		else if (ceilTweenType == UIGrid.ECeilTweenType.MoveInHorizentally)
		{
			gridCeilTweenBase = CommonFunc.AddSingleComponent<GridCeilMoveInHorizentally>(base.gameObject);
		}
		else if (ceilTweenType == UIGrid.ECeilTweenType.MoveInVertically)
		{
			gridCeilTweenBase = CommonFunc.AddSingleComponent<GridCeilMoveInVertically>(base.gameObject);
		}
		
		// A type with no branch above leaves the component null, so no tween starts.
		if (gridCeilTweenBase)
		{
			gridCeilTweenBase.StartTween(ceilTweenInfo.ceilTweenDuration, ceilTweenInfo.ceilTweenInterval);
		}
		
		if (bDoTweenOnce)
		{
			ceilTweenType = UIGrid.ECeilTweenType.None;
		}
	}
}
