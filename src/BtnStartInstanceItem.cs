using UnityEngine;

/// <summary>
/// Start and Update are empty, so this behaviour holds no state and does nothing.
/// </summary>
public class BtnStartInstanceItem : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

	}
}
