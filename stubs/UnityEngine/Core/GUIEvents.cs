// GUIEvents is the stand-in's own class, not Unity's: Unity's OnGUI gets the mouse's events; here the
// host presses an OnGUI button by its text (Press), which GUI.Button reports as clicked once, in the
// next frame's OnGUI pass. What that pass drew (labels and buttons) stays in Drawn for the host's screen.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUIEvents
    {
        static string s_Pressed;

        public static readonly List<string> Drawn = new List<string>();

        public static void Press(string text) { s_Pressed = text; }

        internal static bool Button(string text)
        {
            Drawn.Add("button [" + text + "]");
            if (text != s_Pressed) return false;
            s_Pressed = null;
            return true;
        }

        // The frame loop's OnGUI pass, after LateUpdate, as Unity's; a press no button took is lost.
        internal static void Pass(MonoBehaviour[] behaviours)
        {
            Drawn.Clear();
            foreach (MonoBehaviour mb in behaviours)
            {
                if (mb.m_Started && mb.isActiveAndEnabled) Messages.CallMessage(mb, "OnGUI");
            }
            s_Pressed = null;
        }
    }
}
