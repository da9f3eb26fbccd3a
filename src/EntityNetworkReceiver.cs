using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The receiving side of EntityNetworkController, on the fighter beside it: each RPC repeats on this
/// player's copy of the fighter what its owner did, through the fighter's own controllers. A hit
/// names the other fighter by its view id, -1 when it has none.
/// </summary>
[RequireComponent(typeof(EntityNetworkController))]
public class EntityNetworkReceiver : MonoBehaviour
{
	/// <summary>
	/// The longest a repeated action runs when its end never comes.
	/// </summary>
	public float MaxActionTime = 5f;

	private EntityController entity;
	private Coroutine runningAction;
	private Action endRunningAction;

	private void Awake()
	{
		entity = GetComponent<EntityController>();
	}

	private static EntityController FindByViewID(int viewID)
	{
		if (viewID < 0)
		{
			return null;
		}
		foreach (EntityNetworkController controller in FindObjectsOfType<EntityNetworkController>())
		{
			if (controller.PhotonView != null && controller.PhotonView.viewID == viewID)
			{
				return controller.GetComponent<EntityController>();
			}
		}
		return null;
	}

	/// <summary>
	/// Repeats on the other fighter, when this player has a copy of it, what the owner did to it.
	/// </summary>
	private static void OnTarget(int targetViewID, Action<EntityController> action)
	{
		EntityController target = FindByViewID(targetViewID);
		if (target != null)
		{
			action(target);
		}
	}

	/// <summary>
	/// Puts the fighter where the owner's action began, facing the same way.
	/// </summary>
	private void Place(Vector3 from, Vector3 forward)
	{
		entity.LocalTransform.position = from;
		entity.SetForward(forward);
	}

	/// <summary>
	/// Calls a per-frame action every frame until it is no longer in progress, as the owner's command
	/// does, after ending the one that was running.
	/// </summary>
	private void Repeat(Func<AEntityCommand.ActionResult> action, Action end)
	{
		StopAction();
		endRunningAction = end;
		runningAction = StartCoroutine(Repeat_IE(action));
	}

	private IEnumerator Repeat_IE(Func<AEntityCommand.ActionResult> action)
	{
		float endTime = Time.time + MaxActionTime;
		while (action() == AEntityCommand.ActionResult.InProgress && Time.time < endTime)
		{
			yield return null;
		}
		runningAction = null;
		StopAction();
	}

	private void StopAction()
	{
		if (runningAction != null)
		{
			StopCoroutine(runningAction);
			runningAction = null;
		}
		if (endRunningAction != null)
		{
			Action end = endRunningAction;
			endRunningAction = null;
			end();
		}
	}

	[PunRPC]
	private void ReceiveAction_Warp(Vector3 to, Vector3 forward)
	{
		StopAction();
		entity.WarpToPosition(to, forward);
	}

	[PunRPC]
	private void ReceiveAction_Dodge(Vector3 from, Vector3 to)
	{
		Place(from, entity.LocalTransform.forward);
		entity.DodgeController.StartDodge();
		Repeat(() => entity.DodgeController.DoDodge(to - from), entity.DodgeController.EndDodge);
	}

	[PunRPC]
	private void ReceiveAction_Guard(Vector3 from, Vector3 direction)
	{
		Place(from, direction);
		Repeat(() => entity.GuardController.DoGuard(direction), entity.GuardController.StopGuard);
	}

	[PunRPC]
	private void ReceiveAction_Attack(Vector3 from, Vector3 forward, int attackIndex)
	{
		Place(from, forward);
		StopAction();
		entity.AttackController.StartAction();
		Repeat(() => entity.AttackController.ExecuteAction(null, attackIndex), entity.AttackController.EndAttack);
	}

	/// <summary>
	/// The charge level is the owner's: the copy plays that charge attack, whose hits count only
	/// where their side has authority.
	/// </summary>
	[PunRPC]
	private void ReceiveAction_Charge(Vector3 from, Vector3 forward, int chargeLevel)
	{
		Place(from, forward);
		StopAction();
		entity.ChargeController.Reset();
		entity.AnimationController.Play(string.Format(EntityAttackController.ChargeStateFormat, chargeLevel));
	}

	[PunRPC]
	private void ReceiveAction_Skill(Vector3 from, Vector3 forward, int skillIndex, int skillAnimIndex)
	{
		Place(from, forward);
		Repeat(() => entity.SkillController.ExecuteAction(null, skillIndex, skillAnimIndex, true), entity.SkillController.EndSkill);
	}

	[PunRPC]
	private void ReceiveAction_Death(bool isSmash, Vector3 smashDirection)
	{
		StopAction();
		entity.DeathController.Kill(isSmash, smashDirection);
	}

	// The owner of the hurt fighter (this one) tells how it was hurt; the owner of the attacker that it
	// hurt a fighter. Either way the attacker gains from the hit as it did there.
	private static void Damage(EntityController from, EntityController target, int damage, bool isCriticalHit, bool isGuarded, bool isSmashAttack)
	{
		if (target == null)
		{
			return;
		}
		target.CharacteristicsController.SubHP(from, damage, isCriticalHit, isGuarded, isSmashAttack);
		if (from != null)
		{
			from.CharacteristicsController.OnDoDirectDamage(damage);
		}
	}

	[PunRPC]
	private void ReceiveAction_ReceiveDamage(int fromViewID, int damage, bool isCriticalHit, bool isGuarded, bool isSmashAttack)
	{
		Damage(FindByViewID(fromViewID), entity, damage, isCriticalHit, isGuarded, isSmashAttack);
	}

	[PunRPC]
	private void ReceiveAction_DoDamage(int damage, bool isCriticalHit, bool isGuarded, bool isSmashAttack, int targetViewID)
	{
		Damage(entity, FindByViewID(targetViewID), damage, isCriticalHit, isGuarded, isSmashAttack);
	}

	[PunRPC]
	private void ReceiveAction_ReceiveHeal(int fromViewID, int heal)
	{
		entity.CharacteristicsController.AddHP(heal);
	}

	[PunRPC]
	private void ReceiveAction_DoHeal(int heal, int targetViewID)
	{
		OnTarget(targetViewID, target => target.CharacteristicsController.AddHP(heal));
	}

	[PunRPC]
	private void ReceiveAction_ReceiveSPDamage(int spDamage)
	{
		entity.CharacteristicsController.SubSP(spDamage);
	}

	[PunRPC]
	private void ReceiveAction_DoSPDamage(int spDamage, int targetViewID)
	{
		OnTarget(targetViewID, target => target.CharacteristicsController.SubSP(spDamage));
	}

	[PunRPC]
	private void ReceiveAction_ReceiveSPHeal(int spHeal)
	{
		entity.CharacteristicsController.AddSP(spHeal);
	}

	[PunRPC]
	private void ReceiveAction_DoSPHeal(int spHeal, int targetViewID)
	{
		OnTarget(targetViewID, target => target.CharacteristicsController.AddSP(spHeal));
	}

	[PunRPC]
	private void ReceiveAction_ReceivePoiseDamage(int poiseDamage)
	{
		entity.CharacteristicsController.SubPOISE(poiseDamage);
	}

	[PunRPC]
	private void ReceiveAction_DoPoiseDamage(int poiseDamage, int targetViewID)
	{
		OnTarget(targetViewID, target => target.CharacteristicsController.SubPOISE(poiseDamage));
	}

	// A flinch is a knockback without force.
	private static void Stun(EntityController target, int stunType, Vector3 direction, float knockbackForce)
	{
		if (target != null && (EntityKnockbackController.KnockbackTypes)stunType != EntityKnockbackController.KnockbackTypes.None)
		{
			bool isFlinch = (EntityKnockbackController.KnockbackTypes)stunType == EntityKnockbackController.KnockbackTypes.Flinch;
			target.KnockbackController.DoKnockback(direction, isFlinch ? 0f : knockbackForce);
		}
	}

	[PunRPC]
	private void ReceiveAction_ReceiveStun(int stunType, Vector3 direction, float knockbackForce)
	{
		StopAction();
		Stun(entity, stunType, direction, knockbackForce);
	}

	[PunRPC]
	private void ReceiveAction_DoStun(int stunType, Vector3 direction, float knockbackForce, int targetViewID)
	{
		Stun(FindByViewID(targetViewID), stunType, direction, knockbackForce);
	}

	[PunRPC]
	private void ReceiveAction_ReceiveStatusChange(int effectType, float effectTime, float tickTime, float effectValue)
	{
		entity.PassiveController.LaunchPassiveEffect((PassiveEffectData.PassiveEffects)effectType, effectTime, tickTime, effectValue);
	}

	[PunRPC]
	private void ReceiveAction_DoStatusChange(int effectType, float effectTime, float tickTime, float effectValue, int targetViewID)
	{
		OnTarget(targetViewID, target => target.PassiveController.LaunchPassiveEffect((PassiveEffectData.PassiveEffects)effectType, effectTime, tickTime, effectValue));
	}
}
