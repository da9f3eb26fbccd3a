using System.Collections.Generic;

namespace Models
{
	/// <summary>
	/// The configs master table: named values kept as text.
	/// </summary>
	[System.Serializable]
	public class MasterData_Configs : MasterDataCached<MasterData_Configs, MasterData_Config>
	{
		/// <summary>
		/// Each key is the name of its row.
		/// </summary>
		public enum ConfigKeys
		{
			TutorialCardID,
			TutorialGachaID,
			QuestLifeTime,
		}

		protected override string DataName { get { return "configs"; } }

		public List<MasterData_Config> Configs { get { return this.Datas; } }

		/// <summary>
		/// The key's value, or defaultValue when there is no such row or its value is not a number.
		/// </summary>
		public int GetInt(ConfigKeys key, int defaultValue)
		{
			int value;
			var config = this.GetConfig(key);
			return (config != null && int.TryParse(config.value, out value)) ? value : defaultValue;
		}

		public long GetLong(ConfigKeys key, long defaultValue)
		{
			long value;
			var config = this.GetConfig(key);
			return (config != null && long.TryParse(config.value, out value)) ? value : defaultValue;
		}

		private MasterData_Config GetConfig(ConfigKeys key)
		{
			string name = key.ToString();
			return this.Datas.Find(x => x.name == name);
		}
	}
}
