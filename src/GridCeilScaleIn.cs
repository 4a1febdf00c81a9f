/*
 * Reveals the children of gridTran one after another, each growing from zero scale back to its own
 * scale. Every child is hidden first. ItemsTweenStep1 then handles one child per call and
 * reschedules itself after ceilTweenInterval until the last child.
 */
using UnityEngine;

public class GridCeilScaleIn : GridCeilTweenBase
{
    public override void StartTween(float duration = 0.2f, float ceilTweenInterval = 0.2f, bool bGrid = true)
    {
        base.StartTween(duration, ceilTweenInterval, bGrid);
        if(gridTran == null) { return; }
		if(gridTran.childCount > 0){
            HideAllCeils();
            ItemsTweenStep1();
        }
    }

    void HideAllCeils()
    {
        for(int i = 0; i < gridTran.childCount;i++){
            gridTran.GetChild(i).gameObject.SetActive(false);
        }
    }

    void ItemsTweenStep1()
    {
        ceilIndex++;
        Transform child = gridTran.GetChild(ceilIndex);
        child.gameObject.SetActive(true);
        UIWidget ceilWidget = child.gameObject.GetComponent<UIWidget>();
        if(ceilWidget != null){
            // The current scale is kept as the target, so each cell returns to the scale it had
            // before collapsing to zero.
            Vector3 destScale = ceilWidget.transform.localScale;
            ceilWidget.transform.localScale = Vector3.zero;

            TweenScale tweenScale = TweenScale.Begin(child.gameObject, tweenDuration, destScale);
        }
        
        // Rescheduling stops once the cursor reaches the final child.
        if (ceilIndex < (gridTran.childCount - 1))
        {
            StartCoroutine(DelayCallFun.DoDelay(() =>
            {
                ItemsTweenStep1();
            }, ceilTweenInterval));
        }
	}
}
