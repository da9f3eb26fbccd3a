namespace Models
{
	/// <summary>
	/// A master row whose battle stats grow from their min value at level 1 to their max value at
	/// max_level (cards, enemies).
	/// </summary>
	public interface IBattleCharacterModel_Unleveled
	{
		int element_id { get; }
		int max_level { get; }
		int min_hp { get; }
		int max_hp { get; }
		int min_atk { get; }
		int max_atk { get; }
		int min_def { get; }
		int max_def { get; }
		int min_sp { get; }
		int max_sp { get; }
	}
}
