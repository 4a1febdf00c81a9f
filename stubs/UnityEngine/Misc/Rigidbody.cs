// Stand-in for UnityEngine.Rigidbody: keeps its velocities. Forces wait for a physics step,
// which the stand-in never runs, so they move nothing.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 angularVelocity;

        public void AddForce(Vector3 force) { }
        public void AddTorque(Vector3 torque) { }
    }
}
