/*
 * Wraps the animator of the loaded model. Play restarts a state on layer 0, IsInState checks that
 * layer, and the guard and charge setters hold a state until it is released. When the model loader
 * reports a model, that animator's AnimatorEventDispatcher is wired to Dispatch, which raises its
 * events again as OnAnimationEvent.
 */
using System;
using UnityEngine;

/// <summary>
/// Plays the fighter's states on its model's Animator and passes on the model's animation events.
/// </summary>
public class EntityAnimationController : MonoBehaviour
{
	public const string LocomotionState = "Locomotion";
	public const string GuardState = "SwipeAction.Guard";
	public const string ChargeState = "Charge";

	public event Action<AnimatorEventDispatcher.AnimEvents, AnimationEvent> OnAnimationEvent;

	private EntityController entity;
	private AnimatorEventDispatcher dispatcher;

	public Animator Animator
	{
		// This is null until the model has loaded, so before then Play does nothing and IsInState
		// returns false.
		get { return entity.ModelLoader.IsLoaded ? entity.ModelLoader.ModelInfos.Animator : null; }
	}

	void Awake()
	{
		entity = GetComponent<EntityController>();
	}

	void Start()
	{
		entity.ModelLoader.AddModelLoadedEvent(OnModelLoaded);
	}

	void OnDestroy()
	{
		if (dispatcher != null)
		{
			dispatcher.OnAnimEvent -= Dispatch;
		}
	}

	private void OnModelLoaded(ModelInfos modelInfos)
	{
		// The previous dispatcher is unhooked first, so a reloaded model never leaves Dispatch
		// subscribed twice or to an old animator.
		if (dispatcher != null)
		{
			dispatcher.OnAnimEvent -= Dispatch;
		}
		dispatcher = modelInfos.Animator != null ? modelInfos.Animator.GetComponent<AnimatorEventDispatcher>() : null;
		if (dispatcher != null)
		{
			dispatcher.OnAnimEvent += Dispatch;
		}
	}

	private void Dispatch(AnimatorEventDispatcher.AnimEvents eventType, AnimationEvent animEvent)
	{
		if (OnAnimationEvent != null)
		{
			OnAnimationEvent(eventType, animEvent);
		}
	}

	public void Play(string stateName)
	{
		if (Animator != null)
		{
			// A normalized time of 0 restarts the state from its start, even when it is already
			// playing.
			Animator.Play(stateName, 0, 0f);
		}
	}

	public bool IsInState(string stateName)
	{
		return Animator != null && Animator.GetCurrentAnimatorStateInfo(0).IsName(stateName);
	}

	/// <summary>
	/// Holding the guard pose; letting go returns to locomotion only from that pose.
	/// </summary>
	public void SetSwipeAction(bool active)
	{
		SetHeldState(active, GuardState);
	}

	public void SetCharge(bool active)
	{
		SetHeldState(active, ChargeState);
	}

	private void SetHeldState(bool active, string state)
	{
		if (active)
		{
			Play(state);
		}
		else if (IsInState(state))
		{
			Play(LocomotionState);
		}
	}
}
