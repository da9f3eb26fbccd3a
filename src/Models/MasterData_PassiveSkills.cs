/*
 * The passive skills table, which cards search by skill id; each skill then gathers its effect
 * rows by effect_id.
 */
using System.Collections.Generic;

namespace Models
{
	/// <summary>
	/// The passive skills master table.
	/// </summary>
	[System.Serializable]
	public class MasterData_PassiveSkills : MasterDataCached<MasterData_PassiveSkills, MasterData_PassiveSkill>
	{
		protected override string DataName { get { return "passive_skills"; } }

		public List<MasterData_PassiveSkill> PassiveSkills { get { return this.Datas; } }

		public MasterData_PassiveSkill GetPassiveSkillForID(int skillId)
		{
			// Returns the first row with that skill_id, or null when none matches.
			return this.Datas.Find(x => x.skill_id == skillId);
		}
	}
}
