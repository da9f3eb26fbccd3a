/*
 * Resets the combo on the animator's AnimatorEventDispatcher each time the animator leaves the
 * state machine this behaviour is attached to.
 */
using UnityEngine;

public class AnimatorAttackBehaviour : StateMachineBehaviour
{
    AnimatorEventDispatcher animEventDispatcher = null;

    public override void OnStateMachineExit(Animator animator, int stateMachinePathHash)
    {
        if (animEventDispatcher == null)
        {
            // The dispatcher is cached after the first lookup; while none is found, each exit
            // looks again.
            animEventDispatcher = animator.GetComponent<AnimatorEventDispatcher>();
        }
        if (animEventDispatcher != null)
        {
            animEventDispatcher.ResetCombo();
        }
    }
}
