/*
 * Applies its effects to the supplied targets at once, with no travel or delay.
 */
using UnityEngine;
using System.Collections.Generic;

public class Attack_HitBox : AAttack {
	
	public override void DoAttack (EntityController from, List<EntityController> targets)
	{
        DoEffects(targets);
	}
}
