/*
 * Reveals UI cells one after another, each rising or dropping 200 units into its resting y
 * position while fading in. The cells come from gridTran's children when bGrid is set, or from
 * effectController.parts2Show otherwise. All cells are hidden first. ItemsTweenStep1 then animates
 * one cell per call, moving the shared ceilIndex forward, and schedules the next call after
 * ceilTweenInterval.
 */
using UnityEngine;

public class GridCeilMoveInVertically : GridCeilTweenBase
{
    public override void StartTween(float duration = 0.2f, float interval = 0.2f, bool bGrid = true)
    {
        base.StartTween(duration, interval, bGrid);
        if (this.bGrid)
        {
            if (gridTran == null) { return; }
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
                // Invoke calls StartEffect by its name string, after effectController.delayToShow
                // seconds. Renaming the method breaks this call without a compile error.
                Invoke("StartEffect", effectController.delayToShow);
            }
        }
    }

    void StartEffect()
    {
        ItemsTweenStep1();
    }

    void HideAllCeils()
    {
        if (bGrid)
        {
            for (int i = 0; i < gridTran.childCount; i++)
            {
                gridTran.GetChild(i).gameObject.SetActive(false);
            }
        }
        else
        {
            for (int i = 0; i < effectController.parts2Show.Count; i++)
            {
                effectController.parts2Show[i].gameObject.SetActive(false);
            }
        }
    }

    void ItemsTweenStep1()
    {
        // The cursor moves forward before it is used, so each call takes the next cell. Only the
        // scheduling checks at the end stop the chain before the index goes past the last cell.
        ceilIndex++;
        Transform child;
        UIWidget ceilWidget;
        int offset = -200;

        if (bGrid)
        {
            child = gridTran.GetChild(ceilIndex);
            child.gameObject.SetActive(true);

            ceilWidget = child.gameObject.GetComponent<UIWidget>();
        }
        else
        {
            child = effectController.parts2Show[ceilIndex].transform;
            child.gameObject.SetActive(true);
            ceilWidget = effectController.parts2Show[ceilIndex];

            offset = effectController.bInverse ? 200 : -200;
        }

        if (ceilWidget != null)
        {
            Vector3 startPos = ceilWidget.transform.localPosition;
            // The offset is applied on y. The default -200 starts the cell 200 units below its
            // rest position, so it rises. In list mode, bInverse starts it 200 units above.
            ceilWidget.transform.localPosition = startPos + new Vector3(0f, offset, 0f);
            ceilWidget.alpha = 0.0f;

            TweenPosition tweenPos = TweenPosition.Begin(child.gameObject, tweenDuration, startPos);
            // The added key brings the curve to 1.105 at 70.5% of the time, so the cell passes its
            // rest position by about 21 units before it settles.
            tweenPos.animationCurve.AddKey(new Keyframe(0.705f, 1.105f));

            TweenAlpha.Begin(child.gameObject, tweenDuration, 1f, 0f);
        }

        if (bGrid)
        {
            // Rescheduling stops once the cursor reaches the last child. With 3 children, the step
            // for index 2 schedules nothing more.
            if (ceilIndex < (gridTran.childCount - 1))
            {
                StartCoroutine(DelayCallFun.DoDelay(() =>
                {
                    ItemsTweenStep1();
                }, ceilTweenInterval));
            }
        }
        else
        {
            if (ceilIndex < (effectController.parts2Show.Count - 1))
            {
                Logger.Log("start tweenStep1");
                StartCoroutine(DelayCallFun.DoDelay(() =>
                {
                    ItemsTweenStep1();
                }, ceilTweenInterval));
            }
            else
            {
                // This is cleared as soon as the final part begins, while its tween is still
                // running.
                effectController.bExecuting = false;
            }
        }
    }
}
