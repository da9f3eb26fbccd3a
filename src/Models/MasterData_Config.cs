/*
 * A configs row: a name and its text value, which MasterData_Configs reads.
 */
namespace Models
{
	[System.Serializable]
	public class MasterData_Config : master_configs_data
	{
	}
}
