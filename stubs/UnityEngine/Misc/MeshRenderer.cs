// Stand-in for UnityEngine.MeshRenderer: a Renderer for a mesh; draws nothing.
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
    }
}
