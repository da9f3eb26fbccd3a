/// <summary>
/// Gives the APassiveEffect_Lock base the AutoTarget ability to lock, under the TargetDisable id.
/// </summary>
public class PassiveEffect_TargetDisable : APassiveEffect_Lock
{
	public override PassiveEffectData.PassiveEffects EffectType { get { return PassiveEffectData.PassiveEffects.TargetDisable; } }
	protected override EntityAbilityController.Abilities Ability { get { return EntityAbilityController.Abilities.AutoTarget; } }
}
