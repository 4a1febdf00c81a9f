// Stand-in for UnityEngine.KeyCode: the keys the game names (numbers as in Unity).
namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        UpArrow = 273,
        DownArrow = 274,
    }
}
