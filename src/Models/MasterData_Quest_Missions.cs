/*
 * The quest missions table, searched by mission id to resolve a quest's main mission.
 */
using System.Collections.Generic;

namespace Models
{
	/// <summary>
	/// The quest missions master table.
	/// </summary>
	[System.Serializable]
	public class MasterData_Quest_Missions : MasterDataCached<MasterData_Quest_Missions, MasterData_Quest_Mission>
	{
		protected override string DataName { get { return "quest_missions"; } }

		public MasterData_Quest_Mission GetMissionForMissionID(int missionId)
		{
			// Returns the first row with that mission_id, or null when none matches.
			return this.Datas.Find(x => x.mission_id == missionId);
		}
	}
}
