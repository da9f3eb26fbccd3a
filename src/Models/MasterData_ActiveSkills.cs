/*
 * Holds the active skill rows under the data name active_skills.
 */
using System.Collections.Generic;

namespace Models
{
	/// <summary>
	/// The active skills master table.
	/// </summary>
	[System.Serializable]
	public class MasterData_ActiveSkills : MasterDataCached<MasterData_ActiveSkills, MasterData_ActiveSkill>
	{
		protected override string DataName { get { return "active_skills"; } }

		/// <summary>
		/// This is the table's own list, not a copy.
		/// </summary>
		public List<MasterData_ActiveSkill> ActiveSkills { get { return this.Datas; } }

		public MasterData_ActiveSkill GetActiveSkillForID(int skillId)
		{
			// Returns the first row with that skill_id, or null.
			return this.Datas.Find(x => x.skill_id == skillId);
		}
	}
}
