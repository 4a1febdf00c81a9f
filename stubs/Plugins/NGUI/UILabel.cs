// Stand-in for NGUI's UILabel: a widget holding a text and how it is printed (size, alignment, effect).
// NGUI markup ("[rrggbb]...[-]") stays in the text as given.
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Effect { None, Shadow, Outline, Outline8 }

	[SerializeField] string mText = "";
	[SerializeField] int mFontSize = 16;
	[SerializeField] NGUIText.Alignment mAlignment = NGUIText.Alignment.Automatic;
	[SerializeField] Effect mEffectStyle = Effect.None;
	[SerializeField] Color mEffectColor = Color.black;

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}

	public int fontSize
	{
		get { return mFontSize; }
		set { mFontSize = value; }
	}

	public NGUIText.Alignment alignment
	{
		get { return mAlignment; }
		set { mAlignment = value; }
	}

	public Effect effectStyle
	{
		get { return mEffectStyle; }
		set { mEffectStyle = value; }
	}

	public Color effectColor
	{
		get { return mEffectColor; }
		set { mEffectColor = value; }
	}
}
