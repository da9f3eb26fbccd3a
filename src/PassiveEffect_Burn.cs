/*
 * A damage-over-time effect under the Burn id that shows the Burn loop effect and tints the model
 * orange.
 */
using UnityEngine;

public class PassiveEffect_Burn : APassiveEffect_Damage
{
	/// <summary>
	/// Shared by every burn: black to orange, 0.2 s fades and time, looping.
	/// </summary>
	private static readonly EntityColorController.ColorInfos Tint = new EntityColorController.ColorInfos { From = Color.black, To = new Color(1f, 0.4f, 0f), FadeInTime = 0.2f, FadeOutTime = 0.2f, Time = 0.2f, IsLoop = true };

	public override PassiveEffectData.PassiveEffects EffectType { get { return PassiveEffectData.PassiveEffects.Burn; } }
	public override BattleFXManager.CommonFXTypes LoopFXType { get { return BattleFXManager.CommonFXTypes.Burn; } }
	public override EntityColorController.ColorInfos ModelColorInfos { get { return Tint; } }
}
