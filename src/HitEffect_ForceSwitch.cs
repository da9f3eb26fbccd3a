/*
 * On contact, asks DamageManager to perform a character switch between attacker and target.
 */
using UnityEngine;

public class HitEffect_ForceSwitch : AHitEffect
{
    protected override void OnTargetContact(EntityController attacker, EntityController target)
	{
		DamageManager.GetInstance.DoCharacterSwitch(attacker,target);
	}
}
