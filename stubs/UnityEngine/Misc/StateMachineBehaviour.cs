// Stand-in for UnityEngine.StateMachineBehaviour: a script on an Animator state. No state machine
// runs here, so its callbacks are not called. (Unity derives it from ScriptableObject, which the
// stand-in has no use for.)
namespace UnityEngine
{
    public abstract class StateMachineBehaviour : Object
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }
}
