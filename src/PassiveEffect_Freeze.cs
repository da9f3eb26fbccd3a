/// <summary>
/// Gives the APassiveEffect_Lock base the Act ability, as Stun does, under the Freeze id with the
/// Freeze loop effect.
/// </summary>
public class PassiveEffect_Freeze : APassiveEffect_Lock
{
	public override PassiveEffectData.PassiveEffects EffectType { get { return PassiveEffectData.PassiveEffects.Freeze; } }
	public override BattleFXManager.CommonFXTypes LoopFXType { get { return BattleFXManager.CommonFXTypes.Freeze; } }
	protected override EntityAbilityController.Abilities Ability { get { return EntityAbilityController.Abilities.Act; } }
}
