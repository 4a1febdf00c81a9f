using UnityEngine;

/// <summary>
/// Reveals the cells one by one, each sliding in from the left (right when bInverse) in two steps:
/// first to a point short of its place, then into place, fading in meanwhile.
/// </summary>
public class GridCeilMoveTwoStepIn : GridCeilTweenBase
{
    const float offset = -200f;
    /// <summary>
    /// Share of the distance left after step one.
    /// </summary>
    const float secondStepShare = 0.25f;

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

    void ItemsTweenStep1()
    {
        ceilIndex++;
        Transform child = GetCeil(ceilIndex);
        child.gameObject.SetActive(true);
        UIWidget ceilWidget = bGrid ? child.GetComponent<UIWidget>() : effectController.parts2Show[ceilIndex];
        if (ceilWidget != null)
        {
            float startOffset = (!bGrid && effectController.bInverse) ? -offset : offset;
            Vector3 destPos = child.localPosition;
            Vector3 midPos = destPos + new Vector3(startOffset * secondStepShare, 0f, 0f);
            child.localPosition = destPos + new Vector3(startOffset, 0f, 0f);
            ceilWidget.alpha = 0f;

            TweenPosition.Begin(child.gameObject, tweenDuration * 0.5f, midPos);
            TweenAlpha.Begin(child.gameObject, tweenDuration, 1f);
            StartCoroutine(DelayCallFun.DoDelay(() =>
            {
                TweenPosition.Begin(child.gameObject, tweenDuration * 0.5f, destPos);
            }, tweenDuration * 0.5f));
        }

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
