/*
 * The quest sub missions table, exposing its rows and finding one by sub mission id.
 */
using System.Collections.Generic;

namespace Models
{
	/// <summary>
	/// The quest sub missions master table.
	/// </summary>
	[System.Serializable]
	public class MasterData_Quest_SubMissions : MasterDataCached<MasterData_Quest_SubMissions, MasterData_Quest_SubMission>
	{
		protected override string DataName { get { return "quest_sub_missions"; } }

		public List<MasterData_Quest_SubMission> SubMissions { get { return this.Datas; } }

		public MasterData_Quest_SubMission GetSubMissionForSubMissionID(int subMissionId)
		{
			// Linear search over every row: returns the first with that sub_mission_id, or null
			// when none matches.
			return this.Datas.Find(x => x.sub_mission_id == subMissionId);
		}
	}
}
