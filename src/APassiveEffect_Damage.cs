using UnityEngine;

/// <summary>
/// Takes EffectValue HP from the fighter on each tick; it can kill.
/// </summary>
public abstract class APassiveEffect_Damage : APassiveEffect
{
	protected override void OnTick()
	{
		Entity.CharacteristicsController.SubHP(null, Mathf.Max(1, Mathf.FloorToInt(EffectValue)), false, false, false);
	}
}
