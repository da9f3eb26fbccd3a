/// <summary>
/// Gives the APassiveEffect_Lock base the CharacterSwitch ability to lock, under the
/// LockCharacterSwitch id.
/// </summary>
public class PassiveEffect_LockCharacterSwitch : APassiveEffect_Lock
{
	public override PassiveEffectData.PassiveEffects EffectType { get { return PassiveEffectData.PassiveEffects.LockCharacterSwitch; } }
	protected override EntityAbilityController.Abilities Ability { get { return EntityAbilityController.Abilities.CharacterSwitch; } }
}
