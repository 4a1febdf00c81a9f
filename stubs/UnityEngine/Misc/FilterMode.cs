// Stand-in for UnityEngine.FilterMode: how a texture is filtered when sampled.
namespace UnityEngine
{
    public enum FilterMode
    {
        Point = 0,
        Bilinear = 1,
        Trilinear = 2,
    }
}
