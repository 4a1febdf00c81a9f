// Stand-in for UnityEngine.AnimatorStateInfo: the state an Animator layer is in (no state machine runs here).
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
    }
}
