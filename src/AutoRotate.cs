/*
 * Spins its object in place about the axis field, either by turning the transform each frame or by
 * setting the rigidbody's angular velocity; Stop sets a pause flag that makes Update do nothing
 * until Play clears it.
 */
using UnityEngine;

public class AutoRotate : MonoBehaviour {

	public float speed = 5f;
	public bool bRigidBody;
	public Vector3 axis;
	public bool bPulseRotate = false;
private bool bPaused = false;
	Rigidbody rigidBody;
	float timeSinceLastMove;


	// Use this for initialization
	void Start () 
	{
		rigidBody = this.gameObject.GetComponent<Rigidbody>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (bPaused) {
            return;
        }

		if(!bRigidBody)
		{
            if (!bPulseRotate)
            {
                // RotateAround takes degrees, so speed is degrees per second; for example, speed 5
                // at 0.02 seconds per frame turns 0.1 degrees.
                float d = Time.deltaTime * speed;
                this.gameObject.transform.RotateAround(
					this.gameObject.transform.position,
					axis,
					d);
            }
			else 
			{
				// Pulse mode flips the object 180 degrees once more than 3 seconds have built up,
				// then restarts the count.
				timeSinceLastMove += Time.deltaTime;
				if (timeSinceLastMove > 3)
				{
					this.gameObject.transform.RotateAround(
						this.gameObject.transform.position,
						axis,
						180);
					timeSinceLastMove = 0;
				}
			}
		}
		else 
		{
			if (rigidBody != null)
			{
				// Angular velocity is in radians per second and is set again every frame; without
				// a Rigidbody nothing moves.
				rigidBody.angularVelocity = axis*speed;
			}
		}

	}

	public void Play() {
        bPaused = false;
    }

    public void Stop() {
        bPaused = true;
    }

    public bool IsPaused {
        get { return bPaused;}
    }
}
