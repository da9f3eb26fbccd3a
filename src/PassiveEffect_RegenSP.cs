using UnityEngine;

/// <summary>
/// Gives EffectValue SP on each tick.
/// </summary>
public class PassiveEffect_RegenSP : APassiveEffect
{
	public override PassiveEffectData.PassiveEffects EffectType { get { return PassiveEffectData.PassiveEffects.RegenSP; } }

	protected override void OnTick()
	{
		Entity.CharacteristicsController.AddSP(Mathf.FloorToInt(EffectValue));
	}
}
