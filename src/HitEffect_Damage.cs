/*
 * Deals DamageManager damage scaled by DamageFactor and the smash flag; the returned result drives
 * the inherited FX choice.
 */
using UnityEngine;

public class HitEffect_Damage : HitEffect_BaseDamage
{
	public float DamageFactor = 1f;
	public bool IsSmashAttack = true;
	
	protected override DamageManager.DamageResult DoDamage(EntityController attacker, EntityController target)
	{
		return DamageManager.GetInstance.DoDamage(attacker,target,DamageFactor,IsSmashAttack);
	}
}
