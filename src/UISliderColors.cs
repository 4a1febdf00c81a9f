/*
 * Tints the assigned sprite by blending along the colors ramp according to a 0–1 value, keeping
 * that sprite's own alpha.
 */
using UnityEngine;

/// <summary>
/// This script can be used to change the slider's color based on its current value.
/// </summary>

[AddComponentMenu("NGUI/Examples/Slider Colors")]
public class UISliderColors : MonoBehaviour
{
	public UISprite sprite;
	public Color[] colors = new Color[] { Color.red, Color.yellow, Color.green };

	UIProgressBar mBar;
	UIBasicSprite mSprite;

	void Start ()
	{
		mBar = GetComponent<UIProgressBar>();
		mSprite = GetComponent<UIBasicSprite>();
		Update();
	}

	void Update ()
	{
		if (sprite == null || colors.Length == 0) return;

		// This reads the UIProgressBar on this object, or this object's sprite fill amount when
		// there is no bar.
		float val = (mBar != null) ? mBar.value : mSprite.fillAmount;

		val *= (colors.Length - 1);
		// With three colors and value 0.75, val becomes 1.5, index 1 and f 0.5, giving a half
		// blend of yellow and green. Value 1 gives index 2, which takes colors[2] directly.
		int index = Mathf.FloorToInt(val);

		Color c = colors[0];

		if (index >= 0)
		{
			if (index + 1 < colors.Length)
			{
				float f = val - index;
				c = Color.Lerp(colors[index], colors[index + 1], f);
			}
			else if (index < colors.Length)
			{
				c = colors[index];
			}
			else
			{
				c = colors[colors.Length - 1];
			}
		}

		// The blended color replaces only RGB, so any alpha set elsewhere on the sprite is kept.
		c.a = sprite.color.a;
		sprite.color = c;
	}
}
