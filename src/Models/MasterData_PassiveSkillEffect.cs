namespace Models
{
	[System.Serializable]
	public class MasterData_PassiveSkillEffect : master_passive_skill_effects_data
	{
		public PassiveEffectData.PassiveEffects EffectType
		{
			get { return (PassiveEffectData.PassiveEffects)this.effect_type; }
		}

		/// <summary>
		/// Seconds between two ticks of the effect; 0 for an effect without ticks.
		/// </summary>
		public float EffectTick
		{
			get { return this.effect_tick; }
		}
	}
}
