/*
 * A row of the card rarities table, adding nothing to its columns.
 */
namespace Models
{
	[System.Serializable]
	public class MasterData_CardRarity : master_card_rarities_data
	{
	}
}
