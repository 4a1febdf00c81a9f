// Stand-in for NGUI's UIDrawCall: the batch a widget is drawn with, and its own copy of the material.
using UnityEngine;

public class UIDrawCall
{
	public Material dynamicMaterial;

	public UIDrawCall(Texture texture)
	{
		dynamicMaterial = new Material(Shader.Find("Unlit/Transparent Colored"));
		dynamicMaterial.mainTexture = texture;
	}
}
