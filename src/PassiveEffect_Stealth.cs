/// <summary>
/// Gives the APassiveEffect_Lock base the BeTargeted ability to lock, under the Stealth id.
/// </summary>
public class PassiveEffect_Stealth : APassiveEffect_Lock
{
	public override PassiveEffectData.PassiveEffects EffectType { get { return PassiveEffectData.PassiveEffects.Stealth; } }
	protected override EntityAbilityController.Abilities Ability { get { return EntityAbilityController.Abilities.BeTargeted; } }
}
