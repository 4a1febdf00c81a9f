// Stand-in for NGUI's UITexture: a widget showing a whole texture. Its draw call (and the material
// a shader effect writes to) exists once the widget has been drawn, from its first LateUpdate.
using UnityEngine;

public class UITexture : UIBasicSprite
{
	[SerializeField] Texture mTexture;
	UIDrawCall mDrawCall;

	public Texture mainTexture
	{
		get { return mTexture; }
		set { mTexture = value; }
	}

	public UIDrawCall drawCall { get { return mDrawCall; } }

	void LateUpdate()
	{
		if (mDrawCall == null) mDrawCall = new UIDrawCall(mTexture);
	}
}
