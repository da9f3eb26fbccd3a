using System.Collections.Generic;

namespace Models
{
	[System.Serializable]
	public class MasterData_Quest : master_quests_data
	{
		public enum Difficulties
		{
			Normal = 1,
			Hard = 2,
		}

		public enum MultiTypes
		{
			SoloOnly = 0,
			MultiOnly = 1,
			ALL = 2,
			Both = ALL,
		}

		public Difficulties Difficulty { get { return (Difficulties)this.difficulty; } }

		public MultiTypes MultiType { get { return (MultiTypes)this.multi_type; } }

		public int MaxPlayerCount { get { return this.max_player; } }

		/// <summary>
		/// The area of the quest's chapter; null when either is missing.
		/// </summary>
		public MasterData_Area Area
		{
			get
			{
				var masterData = MonoSingleton<WebModelData>.GetInstance.MasterData;
				var chapter = masterData.Chapters.Chapters.Find(x => x.chapter_id == this.chapter_id);
				return chapter == null ? null : masterData.Areas.Areas.Find(x => x.area_id == chapter.area_id);
			}
		}

		public MasterData_Quest_Mission QuestMission
		{
			get { return MonoSingleton<WebModelData>.GetInstance.MasterData.QuestMissions.GetMissionForMissionID(this.main_mission_id); }
		}

		/// <summary>
		/// Every campaign of this quest, running or not.
		/// </summary>
		public List<MasterData_Quest_Campaign> Campaigns
		{
			get { return MonoSingleton<WebModelData>.GetInstance.MasterData.QuestCampaigns.Campaigns.FindAll(x => x.quest_id == this.quest_id); }
		}

		/// <summary>
		/// Open at the current server time; an opened_at or closed_at of 0 sets no limit on that side.
		/// </summary>
		public bool IsOpen
		{
			get
			{
				long now = ApiManager.GetCurrentServerTimeStamp();
				return (this.opened_at == 0 || this.opened_at <= now) && (this.closed_at == 0 || now < this.closed_at);
			}
		}

		/// <summary>
		/// A quest with no unlock_quest_id is unlocked from the start; otherwise once that quest is cleared.
		/// </summary>
		public bool IsUnlocked
		{
			get { return this.unlock_quest_id <= 0 || IsQuestCleared(this.unlock_quest_id); }
		}

		public bool IsCleared { get { return IsQuestCleared(this.quest_id); } }

		/// <summary>
		/// Never played by the user.
		/// </summary>
		public bool IsNew { get { return GetUserQuest(this.quest_id) == null; } }

		private static UserQuestModel GetUserQuest(int questId)
		{
			return MonoSingleton<WebModelData>.GetInstance.UserInfos.quest.Find(x => x.quest_id == questId);
		}

		private static bool IsQuestCleared(int questId)
		{
			var userQuest = GetUserQuest(questId);
			return userQuest != null && userQuest.win_cnt > 0;
		}
	}
}
