/*
 * Animator callback that clears knockback on the animator's AnimatorEventDispatcher whenever its
 * sub-state machine is exited.
 */
using UnityEngine;

public class AnimatorKnockBackBehaviour : StateMachineBehaviour {
	private AnimatorEventDispatcher animEventDispatcher;
	
	public override void OnStateMachineExit(Animator animator, int stateMachinePathHash) 
	{
		// The lookup is cached, and without a dispatcher nothing is reset.
		if(animEventDispatcher == null)
			animEventDispatcher = animator.GetComponent<AnimatorEventDispatcher>();
		
		if(animEventDispatcher != null)
		{
			animEventDispatcher.ResetKnockback(null);
		}
	}
}
