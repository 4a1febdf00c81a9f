/*
 * Reveals UI cells one after another, each unfolding from zero height while fading in. The cells
 * come from gridTran's children when bGrid is set, or from effectController.parts2Show otherwise.
 * All cells are hidden first. ItemsTweenStep1 then handles one cell per call, moving the shared
 * ceilIndex forward, and schedules itself again after ceilTweenInterval until the last cell.
 */
using UnityEngine;

public class GridCeilScaleFadeIn : GridCeilTweenBase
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
            if(controllerTran == null) return;
            if(effectController.parts2Show.Count > 0){
                HideAllCeils();
                // Invoke finds StartEffect by its name string, so renaming the method silently
                // breaks the delayed start.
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
        // The cursor moves forward before indexing, so each call reveals the next cell.
        ceilIndex++;
        Transform child;
        UIWidget ceilWidget;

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
        }

        if(ceilWidget != null)
        {
            ceilWidget.alpha = 0.001f;
            // Only the y scale is collapsed, so the cell grows vertically. The alpha starts just
            // above zero.
            ceilWidget.transform.localScale = new Vector3(1f, 0f, 1f);

            TweenAlpha tweenAlpha = TweenAlpha.Begin(child.gameObject, tweenDuration, 1f);
            // The scale target is fixed at (1,1,1), so a cell with any other scale before the
            // reveal ends at unit scale.
            TweenScale tweenScale = TweenScale.Begin(child.gameObject, tweenDuration, new Vector3(1f, 1f, 1f));
        }
        
        if (bGrid)
        {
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
            // Another step is queued only while a later part exists.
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
                // This is set when the last part starts, not when its animation completes.
                effectController.bExecuting = false;
            }
        }
    }
}
