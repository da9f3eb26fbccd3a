using System;
using UnityEngine;

/// <summary>
/// Sits beside the model's Animator and passes on to the fighter the events of the animation clips
/// and the state machine exits that the Animator*Behaviour files report.
/// </summary>
public class AnimatorEventDispatcher : MonoBehaviour
{
	public enum AnimEvents
	{
		Attack,
		Skill,
		AllowCommandOverride,
		EndCommand_SwipeAction,
		EndCommand_Skill,
		ResetCombo,
		ResetKnockback
	}

	public event Action<AnimEvents, AnimationEvent> OnAnimEvent;

	private void Dispatch(AnimEvents eventType, AnimationEvent animEvent)
	{
		if (OnAnimEvent != null)
		{
			OnAnimEvent(eventType, animEvent);
		}
	}

	public void Attack(AnimationEvent animEvent)
	{
		Dispatch(AnimEvents.Attack, animEvent);
	}

	public void Skill(AnimationEvent animEvent)
	{
		Dispatch(AnimEvents.Skill, animEvent);
	}

	public void AllowCommandOverride(AnimationEvent animEvent)
	{
		Dispatch(AnimEvents.AllowCommandOverride, animEvent);
	}

	public void EndCommand_SwipeAction(AnimationEvent animEvent)
	{
		Dispatch(AnimEvents.EndCommand_SwipeAction, animEvent);
	}

	public void EndCommand_Skill(AnimationEvent animEvent)
	{
		Dispatch(AnimEvents.EndCommand_Skill, animEvent);
	}

	public void ResetCombo(AnimationEvent animEvent = null)
	{
		Dispatch(AnimEvents.ResetCombo, animEvent);
	}

	public void ResetKnockback(AnimationEvent animEvent)
	{
		Dispatch(AnimEvents.ResetKnockback, animEvent);
	}
}
