/*
 * On entering this animator state, clears both attack triggers, sets canAttack to false and fires
 * stopAttack, so no queued attack carries over.
 */
using UnityEngine;

public class SkeletonWarriorClear: StateMachineBehaviour {

	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) 
	{

		animator.ResetTrigger("attack1");
		animator.ResetTrigger("attack2");
		animator.SetBool("canAttack",false);
		animator.SetTrigger("stopAttack");

	}

}
