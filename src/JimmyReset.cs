using UnityEngine;

public class JimmyReset : StateMachineBehaviour {

	// OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		// Fires on every entry into the state this behaviour is attached to.
		animator.SetTrigger("resetEvade");
	}
	
}
