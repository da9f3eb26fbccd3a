using System.Collections.Generic;
using UnityEngine;
using Models;

/// <summary>
/// Makes the test battle use the chosen cards: the player's deck and one support player per support
/// card, set on the current quest as a started quest would set them. The test battle is a new play:
/// nothing of an earlier quest carries into it.
/// </summary>
public class PlayerDeckOverrider : MonoBehaviour
{
	public List<int> DeckEntries = new List<int>();
	public List<int> SupportDeckEntries = new List<int>();

	public void LaunchDeck()
	{
		CurrentQuestModel questModel = WebModelData.GetInstance.CurrentQuestModel;
		questModel.Clear();
		UserInfos userInfos = WebModelData.GetInstance.UserInfos;

		PlayerInfoModel owner = new PlayerInfoModel();
		owner.view_id = userInfos.view_id;
		owner.nickname = userInfos.nickname;
		owner.level = userInfos.level;
		owner.title = new List<int>();
		owner.characters = DeckEntries.ConvertAll(CreateCharacter);
		questModel.CurrentDeck = new CurrentQuestModel.QuestDeck { PlayerOwner = owner };

		foreach (int cardId in SupportDeckEntries)
		{
			PlayerInfoModel support = new PlayerInfoModel();
			support.view_id = "debug_support_" + cardId;
			support.nickname = "Support " + cardId;
			support.title = new List<int>();
			support.characters = new List<PlayerInfoModel.PlayerInfoCharacter> { CreateCharacter(cardId) };
			questModel.SelectedSupports.Add(support);
		}
	}

	private static PlayerInfoModel.PlayerInfoCharacter CreateCharacter(int cardId)
	{
		PlayerInfoModel.PlayerInfoCharacter character = new PlayerInfoModel.PlayerInfoCharacter();
		character.card_id = cardId;
		character.character_level = 1;
		character.level = 1;
		character.luck = 1;
		character.gadget = new List<PlayerInfoModel.PlayerInfoCharacter.GadgetData>();
		return character;
	}
}
