namespace Models
{
	[System.Serializable]
	public class MasterData_Quest_Campaign : master_quest_campaigns_data
	{
		/// <summary>
		/// val is a percentage: of the stamina cost, or of the drops, experience, rewards or hero
		/// points.
		/// </summary>
		public enum Types
		{
			Stamina = 1,
			Drop = 2,
			Experience = 3,
			Reward = 4,
			HeroPoint = 5,
		}

		public Types Type { get { return (Types)this.type; } }

		/// <summary>
		/// Running at the current server time: opened_at included, closed_at excluded; a closed_at of 0 sets no end.
		/// </summary>
		public bool IsValid
		{
			get
			{
				long now = ApiManager.GetCurrentServerTimeStamp();
				return this.opened_at <= now && (this.closed_at == 0 || now < this.closed_at);
			}
		}
	}
}
