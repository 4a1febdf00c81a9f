// Stand-in for UnityEngine.Gyroscope: a device at rest, upright.
namespace UnityEngine
{
    public class Gyroscope
    {
        internal Gyroscope() { }

        public bool enabled;
        public Quaternion attitude { get { return Quaternion.identity; } }
        public Vector3 rotationRate { get { return Vector3.zero; } }
    }
}
