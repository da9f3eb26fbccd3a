namespace Models
{
	[System.Serializable]
	public class MasterData_Quest_Mission : master_quest_missions_data
	{
		/// <summary>
		/// What the main mission asks; value1 and value2 are its figures (a time in seconds, an item
		/// count).
		/// </summary>
		public enum ObjectiveTypes
		{
			BossExtermination = 1,
			NormalExtermination = 2,
			OtherExtermination = 3,
			AreaProtection = 4,
			SafeArea = 5,
			Survive = 6,
			ItemCollection = 7,
		}

		public ObjectiveTypes ObjectiveType { get { return (ObjectiveTypes)this.objective_type; } }
	}
}
