using UnityEngine;

/// <summary>
/// Base of the staggered reveals EffectForPartShownByOrder adds: the cells are either the children
/// of this object (grid mode) or the controller's parts2Show list, which wins when it is not empty.
/// </summary>
public abstract class GridCeilTweenBase : MonoBehaviour
{
    protected bool bGrid = true;
    protected Transform gridTran;
    protected Transform controllerTran;
    protected EffectForPartShownByOrder effectController;
    /// <summary>
    /// Index of the cell shown last; subclasses pre-increment it.
    /// </summary>
    protected int ceilIndex = -1;
    protected float tweenDuration = 0.2f;
    protected float ceilTweenInterval = 0.2f;

    public virtual void StartTween(float duration = 0.2f, float interval = 0.2f, bool bGrid = true)
    {
        tweenDuration = duration;
        ceilTweenInterval = interval;
        ceilIndex = -1;
        effectController = GetComponent<EffectForPartShownByOrder>();
        controllerTran = effectController != null ? effectController.transform : null;
        this.bGrid = bGrid && (effectController == null || effectController.parts2Show.Count == 0);
        gridTran = this.bGrid ? transform : null;
    }
}
