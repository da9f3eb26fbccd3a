using System.Collections;
using System.Collections.Generic;

namespace Models
{
	/// <summary>
	/// Every master table the game reads. Each is downloaded for the current master version and
	/// cached on the device; the version list says which version each table is at.
	/// </summary>
	public class MasterDataContainer
	{
		public MasterData_Cards Cards = new MasterData_Cards();
		public MasterData_CardRarities CardRarities = new MasterData_CardRarities();
		public MasterData_Characters Characters = new MasterData_Characters();
		public MasterData_CharacterLevels CharacterLevels = new MasterData_CharacterLevels();
		public MasterData_ActiveSkills ActiveSkills = new MasterData_ActiveSkills();
		public MasterData_PassiveSkills PassiveSkills = new MasterData_PassiveSkills();
		public MasterData_PassiveSkillEffects PassiveSkillEffects = new MasterData_PassiveSkillEffects();
		public MasterData_Gadgets Gadgets = new MasterData_Gadgets();
		public MasterData_Items Items = new MasterData_Items();
		public MasterData_Stones Stones = new MasterData_Stones();
		public MasterData_Tickets Tickets = new MasterData_Tickets();
		public MasterData_Quests Quests = new MasterData_Quests();
		public MasterData_Quest_Missions QuestMissions = new MasterData_Quest_Missions();
		public MasterData_Quest_SubMissions QuestSubMissions = new MasterData_Quest_SubMissions();
		public MasterData_Quest_Campaigns QuestCampaigns = new MasterData_Quest_Campaigns();
		public MasterData_Areas Areas = new MasterData_Areas();
		public MasterData_Chapters Chapters = new MasterData_Chapters();
		public MasterData_MapGroups MapGroups = new MasterData_MapGroups();
		public MasterData_Advs Advs = new MasterData_Advs();
		public MasterData_Configs Configs = new MasterData_Configs();
		public MasterData_Lessons Lessons = new MasterData_Lessons();
		public MasterData_LessonTimes LessonTimes = new MasterData_LessonTimes();
		public MasterData_Gachas Gachas = new MasterData_Gachas();
		public MasterData_GachaPrices GachaPrices = new MasterData_GachaPrices();
		public MasterData_GachaEffects GachaEffects = new MasterData_GachaEffects();
		public MasterData_Achievements Achievements = new MasterData_Achievements();
		public MasterData_Achievement_Conjunctions Achievement_Conjunctions = new MasterData_Achievement_Conjunctions();
		public MasterData_Enemies Enemies = new MasterData_Enemies();
		public MasterData_DropObjects DropObjects = new MasterData_DropObjects();
		public MasterData_DropGroups DropGroups = new MasterData_DropGroups();
		public MasterData_Versions Versions = new MasterData_Versions();

		/// <summary>
		/// Every table but the version list.
		/// </summary>
		public List<WebModelBaseCachable> Tables
		{
			get
			{
				return new List<WebModelBaseCachable>
				{
					Cards, CardRarities, Characters, CharacterLevels, ActiveSkills, PassiveSkills,
					PassiveSkillEffects, Gadgets, Items, Stones, Tickets, Quests, QuestMissions,
					QuestSubMissions, QuestCampaigns, Areas, Chapters, MapGroups, Advs, Configs, Lessons,
					LessonTimes, Gachas, GachaPrices, GachaEffects, Achievements, Achievement_Conjunctions,
					Enemies, DropObjects, DropGroups
				};
			}
		}

		public int MasterVersion
		{
			get { return MonoSingleton<WebModelData>.GetInstance.CurrentVersionInfo.MasterDataVersion; }
		}

		/// <summary>
		/// The version list's row for that table; null when it has none or the list is not loaded.
		/// </summary>
		public MasterData_Version GetMasterVersion(string name)
		{
			return this.Versions.Versions.Find(x => x.name == name);
		}

		/// <summary>
		/// Downloads the version list, then every table whose cached copy is missing or of another
		/// version; the others are read from the cache.
		/// </summary>
		public IEnumerator UpdateTables()
		{
			yield return this.Versions.DownloadData();
			foreach (var table in this.Tables)
			{
				if (table.NeedCacheUpdate())
				{
					yield return table.DownloadData();
				}
			}
		}
	}
}
