using Models;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One slot of a deck: the model of its main card, and a holder for each sub card that its
/// character's level allows; a tap on a holder opens the choice of a gadget for it.
/// </summary>
public class MainUI_Deck_CharacterEntry : UIEntry<UserDeck_Character>
{
	public Transform ModelHolder;
	public Button SubCardHolderPrefab;
	public List<Transform> SubCardEntryHolders = new List<Transform>();

	public UserDeck_Character UserDeckCharacter
	{
		get { return Model; }
	}

	public override void OnInitialize(UserDeck_Character model)
	{
		UserCard card = model.MainCard;
		int subCardCount = card == null ? 0 : card.UserCharacter.CharacterLevel.sub_card_num;
		while (SubCardEntryHolders.Count < subCardCount)
		{
			int slot = SubCardEntryHolders.Count;
			Button holder = Instantiate(SubCardHolderPrefab, transform, false);
			holder.onClick.AddListener(() => MainUI_Deck_ObjectSelectionController.OpenForSubCard(UserDeckCharacter, slot));
			SubCardEntryHolders.Add(holder.transform);
		}
	}
}
