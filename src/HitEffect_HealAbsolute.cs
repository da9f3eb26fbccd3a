/*
 * Heals a fixed amount via DamageManager; negative settings clamp to zero, so -3 heals 0.
 */
using UnityEngine;

public class HitEffect_HealAbsolute : AHitEffect
{
	public int HealValue = 1;

	protected override void OnTargetContact(EntityController attacker, EntityController target)
	{
		int healValue = Mathf.Max(HealValue,0);

		DamageManager.GetInstance.DoHeal(attacker,target,healValue);
	}
}
