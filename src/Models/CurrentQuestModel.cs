using System.Collections.Generic;

namespace Models
{
	/// <summary>
	/// The quest being played: what was selected before it started and what the server gave it.
	/// </summary>
	public class CurrentQuestModel
	{
		/// <summary>
		/// The deck taken into the quest, with the profile of the player who owns it.
		/// </summary>
		public class QuestDeck
		{
			public PlayerInfoModel PlayerOwner { get; set; }
		}

		public class QuestData
		{
			/// <summary>
			/// The server's id for this play of the quest.
			/// </summary>
			public string QuestUUID { get; set; }

			/// <summary>
			/// Whether the battle restores the units saved in the middle of it.
			/// </summary>
			public bool ShouldExecuteInGameLoad { get; set; }

			/// <summary>
			/// How the quest was resumed from a save: in the middle of the battle or before it.
			/// </summary>
			public SaveManager.SaveTypes LoadType { get; set; } = SaveManager.SaveTypes.None;
		}

		public MasterData_Quest SelectedQuest { get; set; }
		public MasterData_Chapter SelectedChapter { get; set; }
		public MasterData_Area SelectedArea { get; set; }
		public List<PlayerInfoModel> SelectedSupports { get; private set; }
		public List<MasterData_Quest_Campaign> CurrentCampaigns { get; private set; }
		public QuestDeck CurrentDeck { get; set; }
		public QuestData Data { get; private set; }

		public CurrentQuestModel()
		{
			this.SelectedSupports = new List<PlayerInfoModel>();
			this.CurrentCampaigns = new List<MasterData_Quest_Campaign>();
			this.Data = new QuestData();
		}

		public void Clear()
		{
			this.SelectedQuest = null;
			this.SelectedChapter = null;
			this.SelectedArea = null;
			this.SelectedSupports.Clear();
			this.CurrentCampaigns.Clear();
			this.CurrentDeck = null;
			this.Data = new QuestData();
		}
	}
}
