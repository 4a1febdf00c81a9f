/*
 * Tweens a Light's range between from and to. The tweener base calls OnUpdate with a factor, and
 * that factor is lerped into the cached light's range. Begin starts the tween from the light's
 * current range.
 */
using UnityEngine;

/// <summary>
/// Tween the light's range.
/// </summary>

public class TweenLightRange : UITweener
{
    [Range(0f, 1000f)]
    public float from = 1f;
    [Range(0f, 1000f)]
    public float to = 1f;

    Light mLight;

    /// <summary>
    /// Cached light component.
    /// </summary>

    public Light cachedLight
    {
        get
        {
            // Looks on this object first, then in its children. A miss leaves mLight null, so the
            // search repeats on the next access.
            if (mLight == null)
            {
                mLight = GetComponent<Light>();

                if (mLight == null)
                    mLight = GetComponentInChildren<Light>();
            }
            return mLight;
        }
    }

    /// <summary>
    /// Tween's current value.
    /// </summary>

    public float value
    {
        get { return cachedLight.range; }
        set { cachedLight.range = value; }
    }

    /// <summary>
    /// Tween the value.
    /// </summary>

    protected override void OnUpdate(float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }

    /// <summary>
    /// Start the tweening operation.
    /// </summary>

    static public TweenLightRange Begin(GameObject go, float duration, float angle)
    {
        // The angle parameter is the target range, and from is the light's range at the time of
        // the call.
        TweenLightRange comp = UITweener.Begin<TweenLightRange>(go, duration);
        comp.from = comp.value;
        comp.to = angle;

        // A zero or negative duration applies the end value at once and disables the tween.
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }

    public override void SetStartToCurrentValue() { from = value; }
    public override void SetEndToCurrentValue() { to = value; }
}
