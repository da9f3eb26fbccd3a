/*
 * Zooms the battle camera by ZoomValue on contact, only when the local player's entity is the
 * attacker; nothing happens without a local player.
 */
using UnityEngine;

public class HitEffect_CameraZoom : AHitEffect
{
    public float ZoomValue;
    public bool OnlyIfPlayer = true;

	protected override void OnTargetContact(EntityController attacker, EntityController target)
    {
        if (PlayerManager.GetInstance.MyPlayer != null)
        {
			if (PlayerManager.GetInstance.MyPlayer.Entity == attacker)
            {
                BattleCameraController.GetInstance.DoZoomEffect(ZoomValue);
            }
        }
    }
}
