/*
 * A row of the character levels table, adding nothing to its columns.
 */
namespace Models
{
	[System.Serializable]
	public class MasterData_CharacterLevel : master_characters_levels_data
	{
	}
}
