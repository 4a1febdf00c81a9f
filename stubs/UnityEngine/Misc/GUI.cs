// Stand-in for UnityEngine.GUI (immediate-mode GUI): keeps its settings and draws nothing; labels and
// buttons are noted in GUIEvents.Drawn, and a button is pressed when the host presses its text there.
namespace UnityEngine
{
    public static class GUI
    {
        static GUISkin s_Skin;

        public static Color contentColor = Color.white;

        public static GUISkin skin
        {
            get
            {
                if (s_Skin == null) s_Skin = new GUISkin();
                return s_Skin;
            }
            set { s_Skin = value; }
        }

        public static void Label(Rect position, string text) { GUIEvents.Drawn.Add("label \"" + text + "\""); }

        public static bool Button(Rect position, string text) { return GUIEvents.Button(text); }
    }
}
