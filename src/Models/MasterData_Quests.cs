/*
 * The quests table, exposing its rows and finding a quest by id.
 */
using System.Collections.Generic;

namespace Models
{
	/// <summary>
	/// The quests master table.
	/// </summary>
	[System.Serializable]
	public class MasterData_Quests : MasterDataCached<MasterData_Quests, MasterData_Quest>
	{
		protected override string DataName { get { return "quests"; } }

		public List<MasterData_Quest> Quests { get { return this.Datas; } }

		public MasterData_Quest GetQuestForID(int questId)
		{
			// Returns the first row with that quest_id, or null when none matches.
			return this.Datas.Find(x => x.quest_id == questId);
		}
	}
}
