// Stand-in for UnityEngine.GUIStyle: how immediate-mode GUI text looks (0 = the font's own size).
namespace UnityEngine
{
    public class GUIStyle
    {
        public int fontSize;
    }
}
