// Stand-in for UnityEngine.Physics: there is no physics scene; a ray (the game casts them from the
// pointer) hits the object the Pointer is over when its layer is in the mask, at that object's position.
namespace UnityEngine
{
    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            GameObject go = Pointer.over;
            if (go == null || !go.activeInHierarchy || (layerMask & 1 << go.layer) == 0)
                return false;
            hitInfo.transform = go.transform;
            hitInfo.point = go.transform.position;
            return true;
        }
    }
}
