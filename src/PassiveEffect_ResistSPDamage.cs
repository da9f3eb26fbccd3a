/// <summary>
/// A resist effect under the PassiveResist_SPDamage id; its Resisted property returns that same id
/// to the APassiveEffect_Resist base.
/// </summary>
public class PassiveEffect_ResistSPDamage : APassiveEffect_Resist
{
	public override PassiveEffectData.PassiveEffects EffectType { get { return PassiveEffectData.PassiveEffects.PassiveResist_SPDamage; } }
	protected override PassiveEffectData.PassiveEffects Resisted { get { return PassiveEffectData.PassiveEffects.PassiveResist_SPDamage; } }
}
