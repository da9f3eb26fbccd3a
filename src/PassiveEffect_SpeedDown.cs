/// <summary>
/// Lowers speed: hands the APassiveEffect_Stat base the Speed stat with a sign of -1, under
/// Speed_Down.
/// </summary>
public class PassiveEffect_SpeedDown : APassiveEffect_Stat
{
	public override PassiveEffectData.PassiveEffects EffectType { get { return PassiveEffectData.PassiveEffects.Speed_Down; } }
	protected override EntityCharacteristicsController.Stats Stat { get { return EntityCharacteristicsController.Stats.Speed; } }
	protected override float Sign { get { return -1f; } }
}
