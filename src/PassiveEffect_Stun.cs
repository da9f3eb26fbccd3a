/// <summary>
/// Gives the APassiveEffect_Lock base the Act ability, as Freeze does, under the Stun id with the
/// Stun loop effect.
/// </summary>
public class PassiveEffect_Stun : APassiveEffect_Lock
{
	public override PassiveEffectData.PassiveEffects EffectType { get { return PassiveEffectData.PassiveEffects.Stun; } }
	public override BattleFXManager.CommonFXTypes LoopFXType { get { return BattleFXManager.CommonFXTypes.Stun; } }
	protected override EntityAbilityController.Abilities Ability { get { return EntityAbilityController.Abilities.Act; } }
}
