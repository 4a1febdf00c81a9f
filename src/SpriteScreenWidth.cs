/*
 * Sets the sprite's width to the screen width, which the first instance to start caches for all
 * later ones.
 */
using UnityEngine;

public class SpriteScreenWidth : MonoBehaviour {

	public UISprite sprite = null;
	static int screenWidth = 0;
	
	// Use this for initialization
	void Start () {
		if (screenWidth == 0) {
			screenWidth = Screen.width;
		}
		
		if (sprite != null) {
			sprite.width = screenWidth;
		}
	}
}
