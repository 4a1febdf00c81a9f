// Stand-in for UnityEngine.RenderTextureFormat: pixel formats of a RenderTexture (numbers as in Unity).
namespace UnityEngine
{
    public enum RenderTextureFormat
    {
        ARGB32 = 0,
        Default = 7,
    }
}
