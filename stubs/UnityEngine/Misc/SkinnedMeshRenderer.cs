// Stand-in for UnityEngine.SkinnedMeshRenderer: a Renderer for a skinned mesh; draws nothing.
namespace UnityEngine
{
    public class SkinnedMeshRenderer : Renderer
    {
    }
}
