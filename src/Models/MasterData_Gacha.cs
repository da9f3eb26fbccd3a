/*
 * A row of the gachas table; gacha prices read its consume_item_id.
 */
namespace Models
{
	[System.Serializable]
	public class MasterData_Gacha : master_gachas_data
	{
	}
}
