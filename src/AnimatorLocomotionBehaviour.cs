/*
 * Entering a locomotion state ends any swipe action, then resets combo and knockback on the
 * animator's AnimatorEventDispatcher, each time such a state is entered.
 */
using UnityEngine;

public class AnimatorLocomotionBehaviour : StateMachineBehaviour {
	private AnimatorEventDispatcher animEventDispatcher;
	
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		// Cached after the first lookup; a missing dispatcher skips all three calls.
		if(animEventDispatcher == null)
			animEventDispatcher = animator.GetComponent<AnimatorEventDispatcher>();
		
		if(animEventDispatcher != null)
		{
			animEventDispatcher.EndCommand_SwipeAction(null);
            animEventDispatcher.ResetCombo(null);
            animEventDispatcher.ResetKnockback(null);
		}
	}
}
