// Pointer is the stand-in's own class, not Unity's: Unity reads the finger (or mouse) from the device,
// here the host and the tests set it: where it is on the screen, whether it is pressed, and the object
// under it (the object Unity's ray from the camera would find there). Input and Physics.Raycast read
// it, and the frame loop sends Unity's OnMouse* messages to that object.
namespace UnityEngine
{
    public static class Pointer
    {
        public static Vector3 position;
        public static bool pressed;
        public static GameObject over;

        static bool s_WasPressed;
        static GameObject s_PressedOn;

        internal static bool down { get { return pressed && !s_WasPressed; } }
        internal static bool up { get { return !pressed && s_WasPressed; } }

        // As Unity before Update: OnMouseDown on the press, OnMouseDrag while held, then OnMouseUp and,
        // when released over the object pressed on, OnMouseUpAsButton.
        internal static void SendMessages()
        {
            if (down)
            {
                s_PressedOn = over;
                Send(s_PressedOn, "OnMouseDown");
            }
            else if (pressed)
                Send(s_PressedOn, "OnMouseDrag");
            else if (up)
            {
                Send(s_PressedOn, "OnMouseUp");
                if (over == s_PressedOn)
                    Send(s_PressedOn, "OnMouseUpAsButton");
                s_PressedOn = null;
            }
        }

        static void Send(GameObject go, string message)
        {
            if (go != null && go.activeInHierarchy)
                go.SendMessage(message, SendMessageOptions.DontRequireReceiver);
        }

        internal static void EndFrame() { s_WasPressed = pressed; }
    }
}
