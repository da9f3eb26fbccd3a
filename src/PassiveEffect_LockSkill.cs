/// <summary>
/// Gives the APassiveEffect_Lock base the Skill ability to lock, under the LockSkill id.
/// </summary>
public class PassiveEffect_LockSkill : APassiveEffect_Lock
{
	public override PassiveEffectData.PassiveEffects EffectType { get { return PassiveEffectData.PassiveEffects.LockSkill; } }
	protected override EntityAbilityController.Abilities Ability { get { return EntityAbilityController.Abilities.Skill; } }
}
