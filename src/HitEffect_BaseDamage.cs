/*
 * Base for damage-dealing hit effects: a subclass computes the damage, then this class plays a hit
 * sound and picks FX from the result. FX pools for both prefabs are prepared in Start on the
 * shared BattleFXManager.
 */
using UnityEngine;

public abstract class HitEffect_BaseDamage : AHitEffect {

	public AFXController FXPrefab_Normal;
	public AFXController FXPrefab_Critical;
    public BattleSoundManager.HitTypes HitType = BattleSoundManager.HitTypes.None;

	protected abstract DamageManager.DamageResult DoDamage(EntityController attacker, EntityController target);

	void Start () 
	{
		if(FXPrefab_Normal != null)
		{
			BattleFXManager.GetInstance.GeneratePoolFromPrefab(FXPrefab_Normal,1);
		}
		
		if(FXPrefab_Critical != null)
		{
			BattleFXManager.GetInstance.GeneratePoolFromPrefab(FXPrefab_Critical,1);
		}
	}

	protected override void OnTargetContact(EntityController attacker, EntityController target)
	{
		// Damage comes first because its result decides the FX below.
		DamageManager.DamageResult result = DoDamage(attacker,target);

        // Sound needs a hit type and the target's model info, whose nature is passed with the
        // target's position.
        if(HitType != BattleSoundManager.HitTypes.None && target.ModelLoader != null && target.ModelLoader.ModelInfos != null)
        {
            BattleSoundManager.PlaySE(HitType, target.ModelLoader.ModelInfos.Nature, target.LocalTransform.position);
        }

        LaunchFX(attacker,target,result);
	}
	
	private void LaunchFX(EntityController attacker, EntityController target, DamageManager.DamageResult result)
	{
		if(target != null && target.FXController != null)
		{
			AFXController fxController = null;
			Vector3 normalRaw = Vector3.zero;
			
			// Guard wins over critical; a guarded hit uses the common GuardHit FX aimed from
			// target to attacker, so a target at the origin and an attacker at (0,0,5) give
			// (0,0,1).
			if(result.isGuarded)
			{
				fxController = BattleFXManager.GetInstance.GetFXForType(BattleFXManager.CommonFXTypes.GuardHit);
				normalRaw = (attacker.LocalTransform.position - target.LocalTransform.position).normalized;
			}
			else if(result.isCritical)
			{
				fxController = BattleFXManager.GetInstance.GetFXFromPrefab(FXPrefab_Critical);
			}
			else
			{
				fxController = BattleFXManager.GetInstance.GetFXFromPrefab(FXPrefab_Normal);
			}
			
			if(fxController != null)
			{
				// A zero direction, also the result when both stand at the same spot, uses the
				// overload without a direction.
				if(normalRaw == Vector3.zero)
				{
					target.FXController.LaunchFX(fxController);
				}
				else
				{
					target.FXController.LaunchFX(fxController,normalRaw);
				}
			}
		}
	}
}
