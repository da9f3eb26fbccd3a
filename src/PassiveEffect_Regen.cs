using UnityEngine;

/// <summary>
/// Gives EffectValue HP back on each tick.
/// </summary>
public class PassiveEffect_Regen : APassiveEffect
{
	public override PassiveEffectData.PassiveEffects EffectType { get { return PassiveEffectData.PassiveEffects.Regen; } }
	public override BattleFXManager.CommonFXTypes LoopFXType { get { return BattleFXManager.CommonFXTypes.Regen; } }

	protected override void OnTick()
	{
		Entity.CharacteristicsController.AddHP(Mathf.FloorToInt(EffectValue));
	}
}
