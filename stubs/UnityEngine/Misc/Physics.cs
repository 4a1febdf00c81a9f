// Stand-in for UnityEngine.Physics: there is no physics scene, so a raycast hits nothing.
namespace UnityEngine
{
    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            return false;
        }
    }
}
