using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One attack of a fighter, kept in a pool under its AttackHolder: it hits through the AHitEffect
/// components beside it, on behalf of the fighter it belongs to.
/// </summary>
public abstract class AAttack : MonoBehaviour
{
	public enum AttackTargets
	{
		Enemies,
		Allies,
		Both
	}

	public AttackTargets Target = AttackTargets.Enemies;

	public EntityController Attacker
	{
		get { return GetComponentInParent<EntityController>(); }
	}

	protected virtual void Awake()
	{
		foreach (AHitEffect effect in GetComponents<AHitEffect>())
		{
			effect.Initialize();
		}
	}

	public abstract void DoAttack(EntityController from, List<EntityController> targets);

	/// <summary>
	/// An instant attack has nothing left to stop; attacks that go on over time stop here.
	/// </summary>
	public virtual void Cancel()
	{
	}

	protected void DoEffects(List<EntityController> targets)
	{
		EntityController attacker = Attacker;
		foreach (AHitEffect effect in GetComponents<AHitEffect>())
		{
			effect.OnHitProcess(attacker, targets);
			effect.OnHitContact(attacker, targets);
		}
	}
}
