/*
 * Hides every cell, then shows one cell at a time, starting the next every ceilTweenInterval
 * seconds through a chain of delayed calls to ItemsTweenStep1. StartTween lets the base choose the
 * mode first. In grid mode the reveal starts at once; in list mode it waits delayToShow seconds
 * and then starts through StartEffect. CeilCount and GetCeil hide which list is in use.
 */
using UnityEngine;

/// <summary>
/// Reveals the cells one by one, each fading in from transparent.
/// </summary>
public class GridCeilFadeIn : GridCeilTweenBase
{
    public override void StartTween(float duration = 0.2f, float interval = 0.2f, bool bGrid = true)
    {
        base.StartTween(duration, interval, bGrid);
        if (this.bGrid)
        {
            if (gridTran.childCount > 0)
            {
                HideAllCeils();
                ItemsTweenStep1();
            }
        }
        else
        {
            if (controllerTran == null) return;
            if (effectController.parts2Show.Count > 0)
            {
                HideAllCeils();
                // Invoke finds StartEffect by its name, so renaming that method stops the list
                // reveal.
                Invoke("StartEffect", effectController.delayToShow);
            }
        }
    }

    void StartEffect()
    {
        ItemsTweenStep1();
    }

    int CeilCount()
    {
        return bGrid ? gridTran.childCount : effectController.parts2Show.Count;
    }

    Transform GetCeil(int index)
    {
        return bGrid ? gridTran.GetChild(index) : effectController.parts2Show[index].transform;
    }

    void HideAllCeils()
    {
        for (int i = 0; i < CeilCount(); i++)
        {
            GetCeil(i).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Tweens one cell in; the other reveals built on this one add their own moves.
    /// </summary>
    protected virtual void ShowCeil(Transform child, UIWidget ceilWidget)
    {
        ceilWidget.alpha = 0f;
        TweenAlpha.Begin(child.gameObject, tweenDuration, 1f);
    }

    void ItemsTweenStep1()
    {
        // The pre-increment moves ceilIndex from the -1 that StartTween set to 0 on the first
        // call.
        ceilIndex++;
        Transform child = GetCeil(ceilIndex);
        child.gameObject.SetActive(true);
        UIWidget ceilWidget = bGrid ? child.GetComponent<UIWidget>() : effectController.parts2Show[ceilIndex];
        if (ceilWidget != null)
        {
            ShowCeil(child, ceilWidget);
        }

        // With three cells and an interval of 0.2, the cells start at 0, 0.2 and 0.4 seconds; the
        // call for the last cell schedules nothing.
        if (ceilIndex < CeilCount() - 1)
        {
            StartCoroutine(DelayCallFun.DoDelay(() =>
            {
                ItemsTweenStep1();
            }, ceilTweenInterval));
        }
        else if (!bGrid)
        {
            // Cleared when the last tween starts, as the other reveals do.
            effectController.bExecuting = false;
        }
    }
}
