// Stand-in for UnityEngine.Input: no mouse, touch or key input reaches the engine here
// (the host drives the game through its own commands); the gyroscope is at rest.
namespace UnityEngine
{
    public static class Input
    {
        static readonly Gyroscope s_Gyro = new Gyroscope();

        public static Vector3 mousePosition { get { return Vector3.zero; } }

        public static bool GetMouseButton(int button) { return false; }
        public static bool GetMouseButtonDown(int button) { return false; }
        public static bool GetMouseButtonUp(int button) { return false; }

        public static Gyroscope gyro { get { return s_Gyro; } }
    }
}
