/// <summary>
/// Raises speed: hands the APassiveEffect_Stat base the Speed stat with a sign of 1, under
/// Speed_Up.
/// </summary>
public class PassiveEffect_SpeedUp : APassiveEffect_Stat
{
	public override PassiveEffectData.PassiveEffects EffectType { get { return PassiveEffectData.PassiveEffects.Speed_Up; } }
	protected override EntityCharacteristicsController.Stats Stat { get { return EntityCharacteristicsController.Stats.Speed; } }
	protected override float Sign { get { return 1f; } }
}
