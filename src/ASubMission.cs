using System.Collections.Generic;
using Models;

/// <summary>
/// One of the quest's sub-missions, judged at the end of the battle from the quest's deck and the
/// battle's statistics.
/// </summary>
public abstract class ASubMission
{
	public MasterData_Quest_SubMission SubMissionData { get; private set; }

	/// <summary>
	/// The quest's slot of the sub-mission, 1 to 3.
	/// </summary>
	public int Index { get; private set; }

	public void Initialize(MasterData_Quest_SubMission subMissionData, int index)
	{
		SubMissionData = subMissionData;
		Index = index;
	}

	public abstract bool IsSuccess();

	/// <summary>
	/// The cards of the deck taken into the quest; none when the quest has no deck.
	/// </summary>
	protected static List<MasterData_Card> DeckCards
	{
		get
		{
			List<MasterData_Card> cards = new List<MasterData_Card>();
			CurrentQuestModel.QuestDeck deck = MonoSingleton<WebModelData>.GetInstance.CurrentQuestModel.CurrentDeck;
			if (deck != null && deck.PlayerOwner != null && deck.PlayerOwner.characters != null)
			{
				foreach (PlayerInfoModel.PlayerInfoCharacter character in deck.PlayerOwner.characters)
				{
					MasterData_Card card = MonoSingleton<WebModelData>.GetInstance.MasterData.Cards.GetCardForCardId(character.card_id);
					if (card != null)
					{
						cards.Add(card);
					}
				}
			}
			return cards;
		}
	}

	/// <summary>
	/// The deck has cards and every one matches.
	/// </summary>
	protected static bool IsWholeDeck(System.Predicate<MasterData_Card> match)
	{
		List<MasterData_Card> cards = DeckCards;
		return cards.Count > 0 && cards.TrueForAll(match);
	}

	protected static BattleStatisticsManager.StatisticData Statistics
	{
		get { return SimpleSingleton<BattleStatisticsManager>.GetInstance.Statistics; }
	}
}
