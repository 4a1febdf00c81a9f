/*
 * On start, plays animToPlay once on the CharacterAnimation attached to the same object.
 */
using UnityEngine;

public class PlayCharAnimation : MonoBehaviour {

	public CharacterAnimation.AnimType animToPlay;
	
	CharacterAnimation anim = null;
	
	// Use this for initialization
	void Start () {
		anim = gameObject.GetComponent<CharacterAnimation>();
		anim.PlayAnimation(animToPlay);
	}
}
