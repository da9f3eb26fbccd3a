/// <summary>
/// Closes one of the fighter's abilities while it runs.
/// </summary>
public abstract class APassiveEffect_Lock : APassiveEffect
{
	protected abstract EntityAbilityController.Abilities Ability { get; }

	protected override void OnStart()
	{
		Entity.AbilityController.Lock(Ability);
	}

	protected override void OnStop()
	{
		Entity.AbilityController.Unlock(Ability);
	}
}
