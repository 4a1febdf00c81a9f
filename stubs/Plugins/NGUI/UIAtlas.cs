// Stand-in for NGUI's UIAtlas: the sprites packed in one texture. Atlases are art, which is not
// written here, so an atlas is blank: it holds a blank sprite (no size) for each name asked of it.
using System.Collections.Generic;

public class UIAtlas : UnityEngine.Object
{
	public List<UISpriteData> spriteList = new List<UISpriteData>();

	public UISpriteData GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name)) return null;
		foreach (UISpriteData sd in spriteList)
		{
			if (sd.name == name) return sd;
		}
		UISpriteData blank = new UISpriteData();
		blank.name = name;
		spriteList.Add(blank);
		return blank;
	}
}
