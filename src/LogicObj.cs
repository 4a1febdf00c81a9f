/*
 * A MonoBehaviour whose Start and Update hooks are empty and do nothing.
 */
using UnityEngine;

public class LogicObj : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
