/*
 * Holds the achievement rows under the data name achievements.
 */
using System.Collections.Generic;

namespace Models
{
	/// <summary>
	/// The achievements master table.
	/// </summary>
	[System.Serializable]
	public class MasterData_Achievements : MasterDataCached<MasterData_Achievements, MasterData_Achievement>
	{
		protected override string DataName { get { return "achievements"; } }

		/// <summary>
		/// This is the table's own list, not a copy.
		/// </summary>
		public List<MasterData_Achievement> Achievements { get { return this.Datas; } }

		public MasterData_Achievement GetAchievementFromID(int achievementId)
		{
			// Returns the first match by achievement_id, or null.
			return this.Datas.Find(x => x.achievement_id == achievementId);
		}
	}
}
