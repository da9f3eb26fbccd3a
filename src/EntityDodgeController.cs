using UnityEngine;

/// <summary>
/// A dodge: a quick dash of DodgeDistance over DodgeTime; after the animation's override event any
/// other order may cut it.
/// </summary>
public class EntityDodgeController : MonoBehaviour
{
	public const string DodgeState = "SwipeAction.Dodge";

	public enum DodgeStates
	{
		None,
		Dodge,
		AllowOverride,
		End
	}

	public float DodgeDistance = 3f;
	public float DodgeTime = 0.4f;

	public DodgeStates dodgeState { get; private set; }

	private Vector3 direction;
	private float dodgeElapsed;
	private EntityController entity;

	void Awake()
	{
		entity = GetComponent<EntityController>();
	}

	void Start()
	{
		entity.AnimationController.OnAnimationEvent += OnAnimationEvent;
	}

	private void OnAnimationEvent(AnimatorEventDispatcher.AnimEvents eventType, AnimationEvent animEvent)
	{
		if (eventType == AnimatorEventDispatcher.AnimEvents.AllowCommandOverride && dodgeState == DodgeStates.Dodge)
		{
			dodgeState = DodgeStates.AllowOverride;
		}
		else if (eventType == AnimatorEventDispatcher.AnimEvents.EndCommand_SwipeAction && dodgeState != DodgeStates.None)
		{
			dodgeState = DodgeStates.End;
		}
	}

	public void StartDodge()
	{
		dodgeState = DodgeStates.None;
	}

	/// <summary>
	/// Called every frame: the first call turns and starts the dash, the next ones move until the
	/// dash time has passed, and the call after the end reports Success.
	/// </summary>
	public AEntityCommand.ActionResult DoDodge(Vector3 dodgeDirection)
	{
		if (dodgeState == DodgeStates.End)
		{
			EndDodge();
			return AEntityCommand.ActionResult.Success;
		}
		if (!entity.CanExecuteAction() || !entity.AbilityController.CanDodge)
		{
			return AEntityCommand.ActionResult.Failure;
		}
		if (dodgeState == DodgeStates.None)
		{
			dodgeDirection.y = 0f;
			direction = dodgeDirection.sqrMagnitude > 0f ? dodgeDirection.normalized : -entity.LocalTransform.forward;
			dodgeElapsed = 0f;
			dodgeState = DodgeStates.Dodge;
			entity.AnimationController.Play(DodgeState);
			Vector3 from = entity.LocalTransform.position;
			entity.NetworkController.SendAction_Dodge(from, from + direction * DodgeDistance);
			return AEntityCommand.ActionResult.InProgress;
		}
		float step = Mathf.Min(Time.deltaTime, DodgeTime - dodgeElapsed);
		if (step > 0f)
		{
			entity.LocalTransform.position += direction * (DodgeDistance / DodgeTime * step);
			dodgeElapsed += step;
		}
		else
		{
			dodgeState = DodgeStates.End;
		}
		return AEntityCommand.ActionResult.InProgress;
	}

	public void EndDodge()
	{
		dodgeState = DodgeStates.None;
	}
}
