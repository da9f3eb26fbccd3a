/// <summary>
/// Makes the fighter resist an effect while it runs: that effect is refused.
/// </summary>
public abstract class APassiveEffect_Resist : APassiveEffect
{
	protected abstract PassiveEffectData.PassiveEffects Resisted { get; }

	protected override void OnStart()
	{
		Entity.PassiveController.AddPassiveResist(Resisted);
	}

	protected override void OnStop()
	{
		Entity.PassiveController.RemovePassiveResist(Resisted);
	}
}
