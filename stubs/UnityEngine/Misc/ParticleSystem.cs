// Stand-in for UnityEngine.ParticleSystem: keeps its start size and speed. It emits no
// particles, so it is never alive.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public float startSize = 1f;
        public float startSpeed = 5f;

        public bool IsAlive(bool withChildren) { return false; }
    }
}
