/*
 * Applies knockback through DamageManager with this effect's force and poise, skipped for targets
 * lacking a KnockbackController.
 */
using UnityEngine;

public class HitEffect_Knockback : AHitEffect
{
	[Tooltip("Knockback force that will be divided by the target's weight to obtain a speed ratio")]
	public float KnockbackForce = 0f;
	public int Poise = 1;
	
	protected override void OnTargetContact(EntityController attacker, EntityController target)
	{
		if(target.KnockbackController != null)
		{
			DamageManager.GetInstance.DoKnockback(attacker,target,Poise,KnockbackForce);
		}
	}
}
