// Stand-in for UnityEngine.Collider: a physics shape that can be switched off; nothing collides here.
namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled = true;
    }
}
