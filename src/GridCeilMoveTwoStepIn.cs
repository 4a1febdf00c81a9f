using UnityEngine;

/// <summary>
/// Reveals the cells one by one, each sliding in from the left (right when bInverse) in two steps:
/// first to a point short of its place, then into place, fading in meanwhile.
/// </summary>
public class GridCeilMoveTwoStepIn : GridCeilFadeIn
{
    const float offset = -200f;
    /// <summary>
    /// Share of the distance left after step one.
    /// </summary>
    const float secondStepShare = 0.25f;

    protected override void ShowCeil(Transform child, UIWidget ceilWidget)
    {
        float startOffset = (!bGrid && effectController.bInverse) ? -offset : offset;
        Vector3 destPos = child.localPosition;
        Vector3 midPos = destPos + new Vector3(startOffset * secondStepShare, 0f, 0f);
        child.localPosition = destPos + new Vector3(startOffset, 0f, 0f);
        base.ShowCeil(child, ceilWidget);

        TweenPosition.Begin(child.gameObject, tweenDuration * 0.5f, midPos);
        StartCoroutine(DelayCallFun.DoDelay(() =>
        {
            TweenPosition.Begin(child.gameObject, tweenDuration * 0.5f, destPos);
        }, tweenDuration * 0.5f));
    }
}
