using UnityEngine;

public class AnimMood : StateMachineBehaviour {

    public int eye_mood;
    public int mouth_mood;

    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
		// Expects the Animator on a direct child of a Character. Both moods are applied through
		// SetFace, eye first.
		Character c = animator.gameObject.transform.parent.gameObject.GetComponent<Character>();
        c.SetFace(eye_mood);
        c.SetFace(mouth_mood);
    }
}
