// Stand-in for UnityEngine.Input: the mouse (one touch) is the Pointer the host sets; the gyroscope is at rest.
namespace UnityEngine
{
    public static class Input
    {
        static readonly Gyroscope s_Gyro = new Gyroscope();

        public static Vector3 mousePosition { get { return Pointer.position; } }

        public static bool GetMouseButton(int button) { return button == 0 && Pointer.pressed; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && Pointer.down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && Pointer.up; }

        public static Gyroscope gyro { get { return s_Gyro; } }
    }
}
