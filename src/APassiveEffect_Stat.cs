/// <summary>
/// Raises (or with a negative sign lowers) a stat by EffectValue percent while it runs.
/// </summary>
public abstract class APassiveEffect_Stat : APassiveEffect
{
	protected abstract EntityCharacteristicsController.Stats Stat { get; }
	protected abstract float Sign { get; }

	public override BattleFXManager.CommonFXTypes LoopFXType
	{
		get { return Sign > 0f ? BattleFXManager.CommonFXTypes.StatUp : BattleFXManager.CommonFXTypes.StatDown; }
	}

	protected override void OnStart()
	{
		Entity.CharacteristicsController.AddStatusPercent(Stat, Sign * EffectValue);
	}

	protected override void OnStop()
	{
		Entity.CharacteristicsController.AddStatusPercent(Stat, -Sign * EffectValue);
	}
}
