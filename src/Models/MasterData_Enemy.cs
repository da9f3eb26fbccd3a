namespace Models
{
	[System.Serializable]
	public class MasterData_Enemy : master_enemies_data, IBattleCharacterModel_Unleveled
	{
		/// <summary>
		/// The type_id of a boss.
		/// </summary>
		public const int BossTypeID = 2;

		// Enemies have no SP.
		public int min_sp { get { return 0; } }
		public int max_sp { get { return 0; } }
	}
}
