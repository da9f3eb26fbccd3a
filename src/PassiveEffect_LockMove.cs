/// <summary>
/// Gives the APassiveEffect_Lock base the Move ability to lock, under the LockMove id.
/// </summary>
public class PassiveEffect_LockMove : APassiveEffect_Lock
{
	public override PassiveEffectData.PassiveEffects EffectType { get { return PassiveEffectData.PassiveEffects.LockMove; } }
	protected override EntityAbilityController.Abilities Ability { get { return EntityAbilityController.Abilities.Move; } }
}
