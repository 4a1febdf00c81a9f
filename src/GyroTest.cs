/*
 * Tilts a camera transform by the frame-to-frame change in gyroscope attitude, keeping its x and y
 * Euler angles inside a small window. Each Update caps the raw attitude difference and scales it
 * down. It applies the result with Rotate only while the camera is inside the window, then snaps
 * any angle at or past an edge back just inside. lastRotation holds the previous frame's attitude,
 * and UIDebugger shows the x and y rotation rates.
 */
using UnityEngine;

public class GyroTest : MonoBehaviour {
	public Transform t_cam;//这个是用来旋转摄像机的对象
	
	Gyroscope gyro;
	float trival = 0.001f;//允许的误差
	float camMoveSpeed = 0.2f;//摄像机的移动速度（可以自己调，越小就越平稳）
	float camMoveMax = 1.0f;//摄像机的移动最大值，就是说它的速度不能太快（也可以自己调）
	Vector3 lastRotation;
	Rect camLimit;//摄像机的转动范围
	float yRotationOverride;
	
	void Start () {
		gyro = Input.gyro;
		gyro.enabled = true;
		// The window in degrees: x from 5 to 7, y from 1 to 3.
		camLimit = new Rect(5, 1, 2, 2f);
		lastRotation = gyro.attitude.eulerAngles;
	}
	
	void Update () {
		Vector3 curRotation = gyro.attitude.eulerAngles;
		
		// These are raw Euler differences with no wrap, so crossing 0/360 gives a jump near ±360,
		// which the caps below turn into ±camMoveMax.
		Vector3 tmpRotation = curRotation - lastRotation;
		
		Vector3 camRotation = t_cam.eulerAngles;
		
		// A nonzero yRotationOverride replaces the gyro's y change. Any rotation step clears it.
		if (Mathf.Abs(yRotationOverride) > 0) {
			tmpRotation.y = yRotationOverride;
		}
		
		//设置最大最小值，防止它变的太快
		if(tmpRotation.x > camMoveMax){
			tmpRotation.x = camMoveMax;
		}else if(tmpRotation.x < -camMoveMax){
		 	tmpRotation.x = -camMoveMax;
		}
		
		if(tmpRotation.y > camMoveMax){
		 	tmpRotation.y = camMoveMax;
		}else if(tmpRotation.y < -camMoveMax){
		 	tmpRotation.y = -camMoveMax;
		}
		
		//下面是转动摄像机了~
		if(InXAngleRange(camRotation.x) && Mathf.Abs(tmpRotation.x) >= 0.2f)//第一个条件是在最大值和最小值范围之内，如果是，则继续。第二个条件允许了0.2的误差范围的
		{
			float value = tmpRotation.x * camMoveSpeed;
			// Trims the step so it ends on the edge. With camera x at 6.9 and tmpRotation.x at 1,
			// value is 0.2 and would reach 7.1, so it becomes 0.1.
			if(camRotation.x + value > camLimit.xMax) {
				value = camLimit.xMax - camRotation.x;
			}
			else if(camRotation.x + value < camLimit.xMin) {
				value = camLimit.xMin - camRotation.x;
			}
			
		 	t_cam.Rotate(new Vector3(value, 0, 0));//增加camMoveSpeed;增加平稳度
			
			yRotationOverride = 0;
		}
		if(InYAngleRange(camRotation.y) && Mathf.Abs(tmpRotation.y) >= 0.2f)
		{
			float value = tmpRotation.y * camMoveSpeed;
			if(camRotation.y + value > camLimit.yMax) {
				value = camLimit.yMax - camRotation.y;
			}
			else if(camRotation.y + value < camLimit.yMin) {
				value = camLimit.yMin - camRotation.y;
			}
			
		 	t_cam.Rotate(new Vector3(0, value, 0));
			
			yRotationOverride = 0;
		}
		
		Vector3 er = t_cam.eulerAngles;
		Vector3 newEr = er;
		//设置摄像机的转动范围
		if(er.x <= camLimit.xMin){
			// InXAngleRange and InYAngleRange test an open interval, so an angle left exactly on
			// an edge would block any further rotation. Pushing it trival inside keeps the camera
			// movable. A camera outside the window, with x at 0 or 359, is pulled to 5.001 or
			// 6.999 here.
			newEr.x = camLimit.xMin + trival;
		}else if(er.x >= camLimit.xMax){
			newEr.x = camLimit.xMax - trival;
		}
		
		if(er.y <= camLimit.yMin) {
			newEr.y = camLimit.yMin + trival;
		} else if(er.y >= camLimit.yMax) {
			newEr.y = camLimit.yMax - trival;
		}
		
		if (newEr != er) {
			t_cam.eulerAngles = newEr;
		}
		
		
		// Set after rotating so that the next frame measures only that frame's change.
		lastRotation = curRotation;
		
		UIDebugger.UpdateUIDebugString(Input.gyro.rotationRate.x.ToString("f2"), 1);
		UIDebugger.UpdateUIDebugString(Input.gyro.rotationRate.y.ToString("f2"), 2);
	}
	
	
	
	bool InXAngleRange(float angle){
		if(angle > camLimit.xMin && angle < camLimit.xMax)
			return true;
		
		return false;
	}
	
	bool InYAngleRange(float angle){
		if(angle > camLimit.yMin && angle < camLimit.yMax)
			return true;
		
		return false;
	}
}
