namespace Models
{
	[System.Serializable]
	public class MasterData_Area : master_areas_data
	{
		public enum AreaTypes
		{
			None = 0,
			Story = 1,
			Event = 2,
		}

		/// <summary>
		/// The kind of area, which names the lobby its multiplayer rooms are made in.
		/// </summary>
		public AreaTypes NetworkAreaType { get { return (AreaTypes)this.area_type; } }
	}
}
