/// <summary>
/// A resist effect under the PassiveResist_ForcedSwitch id that names ForcedSwitch to its
/// APassiveEffect_Resist base as resisted.
/// </summary>
public class PassiveEffect_ResistForcedSwitch : APassiveEffect_Resist
{
	public override PassiveEffectData.PassiveEffects EffectType { get { return PassiveEffectData.PassiveEffects.PassiveResist_ForcedSwitch; } }
	protected override PassiveEffectData.PassiveEffects Resisted { get { return PassiveEffectData.PassiveEffects.ForcedSwitch; } }
}
