// Stand-in for UnityEngine.RaycastHit: what a physics raycast hit.
namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point;
        public Transform transform;
    }
}
