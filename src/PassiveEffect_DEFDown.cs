/// <summary>
/// Lowers DEF: hands the APassiveEffect_Stat base the DEF stat with a sign of -1, under
/// PARAM_DEF_Down.
/// </summary>
public class PassiveEffect_DEFDown : APassiveEffect_Stat
{
	public override PassiveEffectData.PassiveEffects EffectType { get { return PassiveEffectData.PassiveEffects.PARAM_DEF_Down; } }
	protected override EntityCharacteristicsController.Stats Stat { get { return EntityCharacteristicsController.Stats.DEF; } }
	protected override float Sign { get { return -1f; } }
}
