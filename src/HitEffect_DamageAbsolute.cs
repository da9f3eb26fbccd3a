/*
 * Deals a fixed amount of damage through DamageManager, with negative settings clamped so -5
 * becomes 0.
 */
using UnityEngine;

public class HitEffect_DamageAbsolute : HitEffect_BaseDamage
{
	public int DamageValue = 1;
	
	protected override DamageManager.DamageResult DoDamage(EntityController attacker, EntityController target)
	{
		int damageValue = Mathf.Max(DamageValue,0);
		
		return DamageManager.GetInstance.DoDamageAbsolute(attacker,target,damageValue);
	}
}
