// Stand-in for UnityEngine.Light: keeps its range, intensity and colour; lights nothing.
namespace UnityEngine
{
    public class Light : Behaviour
    {
        public float range = 10f;
        public float intensity = 1f;
        public Color color = Color.white;
    }
}
