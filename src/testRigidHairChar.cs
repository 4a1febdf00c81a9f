/*
 * Debug buttons that push or turn a Rigidbody, with each force and torque scaled by coef.
 */
using UnityEngine;

public class testRigidHairChar : MonoBehaviour {

	public Rigidbody characterToControl;
	public float coef = 10;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnGUI() {
		if (characterToControl == null)  {
			return;
		}
		
		if(GUI.Button(new Rect(0, 0, 100, 50),"right")) {
			// Runs once per click with the default force mode, so each press gives a single short
			// push rather than a steady force.
			characterToControl.AddForce(new Vector3(1, 0, 0) * coef);
		}
		if(GUI.Button(new Rect(0, 60, 100, 50),"left")) {
			characterToControl.AddForce(new Vector3(-1, 0, 0) * coef);
		}
		if(GUI.Button(new Rect(110, 0, 100, 50),"->")) {
			// Torque about world up; "->" and "<-" differ only in sign.
			characterToControl.AddTorque(Vector3.up * coef);
		}
		if(GUI.Button(new Rect(110, 60, 100, 50),"<-")) {
			characterToControl.AddTorque(Vector3.up * coef * -1);
		}
		if(GUI.Button(new Rect(220, 0, 100, 50),"forward")) {
			characterToControl.AddForce(new Vector3(0, 0, 1) * coef);
		}
		if(GUI.Button(new Rect(220, 60, 100, 50),"backward")) {
			characterToControl.AddForce(new Vector3(0, 0, -1) * coef);
		}
	}
}
