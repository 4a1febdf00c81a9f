// Stand-in for UnityEngine.TextureFormat: pixel formats of a Texture2D (numbers as in Unity).
namespace UnityEngine
{
    public enum TextureFormat
    {
        Alpha8 = 1,
    }
}
