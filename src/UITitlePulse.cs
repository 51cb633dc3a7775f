using UnityEngine;

public class UITitlePulse : StateMachineBehaviour {
    private bool ranpulse;
    private bool setgold;

	// OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // The flags are cleared on each entry, so both actions run once per visit to the state.
        ranpulse = false;
        setgold = false;
	}

	// OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
	override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Fires once the clip is 90% played; normalizedTime keeps rising past 1 when the clip
        // loops, so the flag is what stops it repeating.
        if(ranpulse == false && stateInfo.normalizedTime >= 0.9f)
        {
            animator.SetTrigger( "showOtherButtons");
            ranpulse = true;
        }
        if (setgold == false && stateInfo.normalizedTime >= 0.9f)
        {
            setgold = true;
            DataManager.Instance.SetGold();
        }
	}
}
