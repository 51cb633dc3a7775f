using UnityEngine;

/// <summary>
/// Clears the StartIntro trigger on both entry and exit, so a trigger set while this state is
/// active does not replay the intro.
/// </summary>
public class cleartopbar : StateMachineBehaviour {

	// OnStateEnter is called before OnStateEnter is called on any state inside this state machine
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){
		animator.ResetTrigger("StartIntro");
	}

	// OnStateExit is called before OnStateExit is called on any state inside this state machine
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){
		animator.ResetTrigger("StartIntro");
	}

}
