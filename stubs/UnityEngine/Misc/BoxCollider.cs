// Stand-in for UnityEngine.BoxCollider: keeps its box (centre and size, in local space).
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = new Vector3(1f, 1f, 1f);
    }
}
