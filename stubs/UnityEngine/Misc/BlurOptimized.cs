// Stand-in for UnityStandardAssets.ImageEffects.BlurOptimized (Unity's standard assets):
// a camera blur that can be switched on and off; it blurs nothing here.
namespace UnityStandardAssets.ImageEffects
{
    public class BlurOptimized : UnityEngine.MonoBehaviour
    {
    }
}
