using UnityEngine;

/// <summary>
/// Keeps the inflash flag true while this state is active, and clears goldflash on exit so a queued
/// flash does not replay.
/// </summary>
public class inflashcheck : StateMachineBehaviour {

	// OnStateEnter is called before OnStateEnter is called on any state inside this state machine
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){
		animator.SetBool("inflash", true);
	}

	// OnStateExit is called before OnStateExit is called on any state inside this state machine
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){
		animator.SetBool ("inflash", false);
		animator.ResetTrigger ("goldflash");
	}
}
