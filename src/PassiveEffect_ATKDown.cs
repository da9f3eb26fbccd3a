/// <summary>
/// Lowers ATK: hands the APassiveEffect_Stat base the ATK stat with a sign of -1, under
/// PARAM_ATK_Down.
/// </summary>
public class PassiveEffect_ATKDown : APassiveEffect_Stat
{
	public override PassiveEffectData.PassiveEffects EffectType { get { return PassiveEffectData.PassiveEffects.PARAM_ATK_Down; } }
	protected override EntityCharacteristicsController.Stats Stat { get { return EntityCharacteristicsController.Stats.ATK; } }
	protected override float Sign { get { return -1f; } }
}
