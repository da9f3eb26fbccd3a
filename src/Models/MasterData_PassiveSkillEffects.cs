/*
 * Passive skill effect rows; MasterData_PassiveSkill.SkillEffects filters Effects by effect_id to
 * collect one skill's effects.
 */
using System.Collections.Generic;

namespace Models
{
	/// <summary>
	/// The passive skill effects master table.
	/// </summary>
	[System.Serializable]
	public class MasterData_PassiveSkillEffects : MasterDataCached<MasterData_PassiveSkillEffects, MasterData_PassiveSkillEffect>
	{
		protected override string DataName { get { return "passive_skill_effects"; } }

		/// <summary>
		/// Searched anew on every SkillEffects read.
		/// </summary>
		public List<MasterData_PassiveSkillEffect> Effects { get { return this.Datas; } }
	}
}
