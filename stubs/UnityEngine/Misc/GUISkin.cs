// Stand-in for UnityEngine.GUISkin: the styles of the immediate-mode GUI.
namespace UnityEngine
{
    public class GUISkin : Object
    {
        public GUIStyle label = new GUIStyle();
    }
}
