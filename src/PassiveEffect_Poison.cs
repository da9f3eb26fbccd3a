/*
 * A damage-over-time effect under the Poison id that shows the Poison loop effect and tints the
 * model purple.
 */
using UnityEngine;

public class PassiveEffect_Poison : APassiveEffect_Damage
{
	/// <summary>
	/// Shared by every poisoning: black to purple, 0.2 s fades and time, looping, the same timing
	/// as Burn.
	/// </summary>
	private static readonly EntityColorController.ColorInfos Tint = new EntityColorController.ColorInfos { From = Color.black, To = new Color(0.6f, 0f, 0.8f), FadeInTime = 0.2f, FadeOutTime = 0.2f, Time = 0.2f, IsLoop = true };

	public override PassiveEffectData.PassiveEffects EffectType { get { return PassiveEffectData.PassiveEffects.Poison; } }
	public override BattleFXManager.CommonFXTypes LoopFXType { get { return BattleFXManager.CommonFXTypes.Poison; } }
	public override EntityColorController.ColorInfos ModelColorInfos { get { return Tint; } }
}
