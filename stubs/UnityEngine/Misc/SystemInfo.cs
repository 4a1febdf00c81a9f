// Stand-in for UnityEngine.SystemInfo: a machine without a graphics device, so no image effects.
namespace UnityEngine
{
    public static class SystemInfo
    {
        public static bool supportsImageEffects { get { return false; } }
    }
}
