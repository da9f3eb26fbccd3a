/*
 * One row of the advs master table, adding no members.
 */
namespace Models
{
	[System.Serializable]
	public class MasterData_Adv : master_advs_data
	{
	}
}
