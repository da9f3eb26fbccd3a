/// <summary>
/// Gives the APassiveEffect_Lock base the Attack ability to lock, under the LockAttack id.
/// </summary>
public class PassiveEffect_LockAttack : APassiveEffect_Lock
{
	public override PassiveEffectData.PassiveEffects EffectType { get { return PassiveEffectData.PassiveEffects.LockAttack; } }
	protected override EntityAbilityController.Abilities Ability { get { return EntityAbilityController.Abilities.Attack; } }
}
