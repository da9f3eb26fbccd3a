/// <summary>
/// Gives the APassiveEffect_Lock base the Dodge ability to lock, under the LockDodge id.
/// </summary>
public class PassiveEffect_LockDodge : APassiveEffect_Lock
{
	public override PassiveEffectData.PassiveEffects EffectType { get { return PassiveEffectData.PassiveEffects.LockDodge; } }
	protected override EntityAbilityController.Abilities Ability { get { return EntityAbilityController.Abilities.Dodge; } }
}
