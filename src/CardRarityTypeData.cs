/// <summary>
/// The rarities of cards and gadgets, by rarity_id.
/// </summary>
public class CardRarityTypeData
{
	public enum Rarity
	{
		N = 1,
		R,
		SR,
		SSR
	}
}
