/*
 * Turns the object to follow the phone's gyroscope. Each frame it takes the change in attitude
 * since the last frame, scales it, and adds it to the current Euler angles. The x and y angles are
 * kept inside limits around zero, and z is held at 0. lastRotAngles carries the previous attitude
 * from one frame to the next, and OnDisable turns the gyroscope off again.
 */
using UnityEngine;

public class GyroController : MonoBehaviour {

	public Vector3 baseAngle = Vector3.zero;
	public Vector3 angleMax = Vector3.zero;
	public Vector3 angleMin = Vector3.zero;
	Vector3 delta = Vector3.zero;
	Vector3 destAngle = Vector3.zero;
	public float coef = 20;
	
	Vector3 lastRotAngles = Vector3.zero;
	Vector3 rotAngles = Vector3.zero;
	
	void Awake() {
		Input.gyro.enabled = true;
		// Replaces the inspector value, so each frame applies only 5% of the attitude change.
		coef = 0.05f;
		
		transform.eulerAngles = baseAngle;
	}
	void Update () {
		
		rotAngles = Input.gyro.attitude.eulerAngles;
		
		
		// 角度格式问题
		if (rotAngles.x > 180) {
			// Maps 0–360 into (-180, 180] so that crossing 0 gives a small delta: 350 then 2
			// becomes -10 then 2, a change of 12 instead of -348.
			rotAngles.x = rotAngles.x-360;
		}
		if (rotAngles.y > 180) {
			rotAngles.y = rotAngles.y-360;
		}
		// rotAngles.z要默认是0,不然左右晃摄像机也会偏

		delta = (rotAngles - lastRotAngles);
		// Starts at zero, so on the first frame delta is the whole attitude times coef.
		lastRotAngles = rotAngles;
		delta = delta*coef;
		
		destAngle = transform.eulerAngles + delta;
		destAngle.z = 0;
		
		// 限制角度范围（由上个版本的监视摄像机功能修改而来，非常绕）
		if (destAngle.x > 0) {
			if (destAngle.x < 180) {
				if (destAngle.x > angleMax.x) {
					destAngle.x = angleMax.x;
				}
			}
			else {
				// Angles of 180 or more lie below zero. With angleMin.x = -30 the floor is 330, so
				// 320 becomes 330.
				float f = angleMin.x + 360;
				if (destAngle.x < f) {
					destAngle.x = f;
				}
			}
		}
		else if (destAngle.x < 0) {
			if (destAngle.x < angleMin.x) {
				destAngle.x = angleMin.x;
			}
			// A small negative result comes from adding a negative delta near 0. With angleMin.x =
			// -30, a value of -0.1 is kept and stored as 359.9. An exact 0 matches neither branch
			// and is left as it is.
			destAngle.x = 360 + destAngle.x;
		}
		
		if (destAngle.y > 0) {
			if (destAngle.y < 180) {
				if (destAngle.y > angleMax.y) {
					destAngle.y = angleMax.y;
				}
			}
			else {
				float f = angleMin.y + 360;
				if (destAngle.y < f) {
					destAngle.y = f;
 				}
			}
		}
		else if (destAngle.y < 0) {
			if (destAngle.y < angleMin.y) {
				destAngle.y = angleMin.y;
			}
			destAngle.y = 360+destAngle.y;
		}
		
		
		transform.eulerAngles = destAngle;
	
	}
	
	void OnDisable() {
		Input.gyro.enabled=false;
	}
}
