/*
 * Shakes the battle camera on contact when the local player's entity is the attacker or the
 * target, each case switched by its own flag; with both flags off it never shakes.
 */
using UnityEngine;

public class HitEffect_CameraShake : AHitEffect
{
    public bool ExecuteIfAttackerIsPlayer = true;
    public bool ExecuteIfTargetIsPlayer = true;

	protected override void OnTargetContact(EntityController attacker, EntityController target)
    {
        if (PlayerManager.GetInstance.MyPlayer != null)
        {
			if ((ExecuteIfAttackerIsPlayer && PlayerManager.GetInstance.MyPlayer.Entity == attacker) || (ExecuteIfTargetIsPlayer && PlayerManager.GetInstance.MyPlayer.Entity == target))
            {
                BattleCameraController.GetInstance.DoShake();
            }
        }
    }
}
