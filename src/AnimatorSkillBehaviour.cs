/*
 * Animator callback that ends the skill command on the animator's AnimatorEventDispatcher when its
 * sub-state machine is exited.
 */
using UnityEngine;

public class AnimatorSkillBehaviour : StateMachineBehaviour {
	private AnimatorEventDispatcher animEventDispatcher;
	
	public override void OnStateMachineExit(Animator animator, int stateMachinePathHash) 
	{
		// Cached after the first lookup; without a dispatcher the exit does nothing.
		if(animEventDispatcher == null)
			animEventDispatcher = animator.GetComponent<AnimatorEventDispatcher>();
		
		if(animEventDispatcher != null)
		{
			animEventDispatcher.EndCommand_Skill(null);
		}
	}
}
