// Stand-in for UnityEngine.Rigidbody: a body of mass 1 that keeps its velocities. A force or torque
// (Unity's default mode) changes them as over one fixed step of 0.02 s, and each frame the body moves
// and turns by them. There is no gravity, drag or collision (no physics scene).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        const float FixedStep = 0.02f;
        static readonly List<Rigidbody> s_Bodies = new List<Rigidbody>();

        public Vector3 velocity;
        public Vector3 angularVelocity;

        public Rigidbody() { s_Bodies.Add(this); }

        public void AddForce(Vector3 force) { velocity += force * FixedStep; }
        public void AddTorque(Vector3 torque) { angularVelocity += torque * FixedStep; }

        internal static void Move(float seconds)
        {
            s_Bodies.RemoveAll(b => b.m_Destroyed);
            foreach (Rigidbody b in s_Bodies)
            {
                if (b.gameObject == null || !b.gameObject.activeInHierarchy) continue;
                b.transform.position += b.velocity * seconds;
                b.transform.rotation = Quaternion.Euler(b.angularVelocity * (Mathf.Rad2Deg * seconds)) * b.transform.rotation;
            }
        }
    }
}
