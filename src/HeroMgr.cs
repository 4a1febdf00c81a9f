/*
 * A MonoBehaviour whose Start and Update hooks are empty and do nothing.
 */
using UnityEngine;

public class HeroMgr : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
