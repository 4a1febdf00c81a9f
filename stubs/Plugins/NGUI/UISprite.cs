// Stand-in for NGUI's UISprite: a widget showing one named sprite of an atlas.
using UnityEngine;

public class UISprite : UIBasicSprite
{
	[SerializeField] string mSpriteName;
	[SerializeField] UIAtlas mAtlas;

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value; }
	}

	// Atlases are art, which is not written here: a sprite whose prefab held one gets a blank atlas.
	public UIAtlas atlas
	{
		get
		{
			if (mAtlas == null) mAtlas = new UIAtlas();
			return mAtlas;
		}
		set { mAtlas = value; }
	}
}
