/*
 * Plays the configured battle cut-in on contact when the local player's entity is the attacker; a
 * cut-in of None, or no local player, plays nothing.
 */
using UnityEngine;

public class HitEffect_CutIn : AHitEffect
{
    public BattleCutInManager.BattleCutIns cutIn = BattleCutInManager.BattleCutIns.None;
    public bool OnlyIfPlayer = true;


	protected override void OnTargetContact(EntityController attacker, EntityController target)
    {
        if (PlayerManager.GetInstance.MyPlayer != null)
        {
			if (PlayerManager.GetInstance.MyPlayer.Entity == attacker && cutIn != BattleCutInManager.BattleCutIns.None)
            {
                BattleCutInManager.GetInstance.PlayCutIn(cutIn);
            }
        }
    }
}
