using UnityEngine;

/// <summary>
/// Hit reactions: a hit that breaks the poise makes the fighter flinch, or with a force throws it
/// back; it is locked until the animator reports the reaction over (ResetKnockback).
/// </summary>
public class EntityKnockbackController : MonoBehaviour
{
	public const string FlinchState = "Knockback.Flinch";
	public const string KnockbackState = "Knockback.Knockback";

	public enum KnockbackTypes
	{
		None,
		Flinch,
		Knockback
	}

	/// <summary>
	/// Seconds for the push of a knockback to die out.
	/// </summary>
	public float SlideTime = 0.3f;

	public bool IsInKnockback { get; private set; }

	private Vector3 velocity;
	private EntityController entity;

	void Awake()
	{
		entity = GetComponent<EntityController>();
	}

	void Start()
	{
		entity.AnimationController.OnAnimationEvent += OnAnimationEvent;
	}

	/// <summary>
	/// A dead or absent fighter takes no knockback.
	/// </summary>
	public KnockbackTypes DoKnockback(Vector3 direction, float force)
	{
		if (entity.DeathController.IsDead || !gameObject.activeInHierarchy)
		{
			return KnockbackTypes.None;
		}
		direction.y = 0f;
		KnockbackTypes type = force > 0f ? KnockbackTypes.Knockback : KnockbackTypes.Flinch;
		IsInKnockback = true;
		velocity = direction.normalized * force;
		entity.SetForward(-direction);
		entity.AnimationController.Play(type == KnockbackTypes.Knockback ? KnockbackState : FlinchState);
		return type;
	}

	void Update()
	{
		if (velocity != Vector3.zero)
		{
			entity.LocalTransform.position += velocity * Time.deltaTime;
			velocity = Vector3.MoveTowards(velocity, Vector3.zero, velocity.magnitude / SlideTime * Time.deltaTime + 0.0001f);
		}
	}

	private void OnAnimationEvent(AnimatorEventDispatcher.AnimEvents eventType, AnimationEvent animEvent)
	{
		if (eventType == AnimatorEventDispatcher.AnimEvents.ResetKnockback && IsInKnockback)
		{
			IsInKnockback = false;
			velocity = Vector3.zero;
			entity.CharacteristicsController.ResetPOISE();
		}
	}
}
