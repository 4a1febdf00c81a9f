using UnityEngine;

/// <summary>
/// Tween the light's intensity.
/// </summary>

public class TweenLightIntensity : UITweener
{
    /// <summary>
    /// The 0 to 1000 limit applies only in the Inspector; code can assign any value.
    /// </summary>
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
		// While no Light is found, the lookup repeats on every access, so a Light added later is
		// still picked up. The object's own Light wins over a child's.
		get
		{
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
        get { return cachedLight.intensity; }
        set { cachedLight.intensity = value; }
	}

	/// <summary>
	/// Tween the value.
	/// </summary>

	protected override void OnUpdate (float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }

	/// <summary>
	/// Start the tweening operation.
	/// </summary>

	static public TweenLightIntensity Begin (GameObject go, float duration, float angle)
	{
        // The tween starts from the current intensity and heads to the value passed as angle. A
        // duration of 0 or less jumps straight to the end value and leaves the tweener disabled.
        TweenLightIntensity comp = UITweener.Begin<TweenLightIntensity>(go, duration);
        comp.from = comp.value;
        comp.to = angle;

		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}

	public override void SetStartToCurrentValue () {from = value;}
	public override void SetEndToCurrentValue () { to = value; }
}
