using Models;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The last page before a quest: the user's decks, and the button that starts the selected quest
/// with the current deck.
/// </summary>
public class MainUI_DeckSelectionController : AUIMenuEventListener
{
	/// <summary>
	/// The entries of one deck's slots.
	/// </summary>
	[Serializable]
	public class DeckEntry
	{
		public List<MainUI_Deck_CharacterEntry> Characters = new List<MainUI_Deck_CharacterEntry>();

		/// <summary>
		/// An entry for each deck of the user, made under the holder.
		/// </summary>
		public static List<DeckEntry> CreateEntries(MainUI_Deck_CharacterEntry prefab, Transform holder)
		{
			List<DeckEntry> entries = new List<DeckEntry>();
			foreach (UserDeck deck in MonoSingleton<WebModelData>.GetInstance.UserInfos.deck)
			{
				DeckEntry entry = new DeckEntry();
				foreach (UserDeck_Character deckCharacter in deck.DeckCharacters)
				{
					MainUI_Deck_CharacterEntry character = Instantiate(prefab, holder, false);
					character.Initialize(deckCharacter);
					entry.Characters.Add(character);
				}
				entries.Add(entry);
			}
			return entries;
		}

		public static void Refresh(List<DeckEntry> entries)
		{
			entries.ForEach(x => x.Characters.ForEach(y => y.Refresh()));
		}
	}

	public MainUI_Deck_CharacterEntry CharacterEntryPrefab;
	public Button StartButton;
	public List<DeckEntry> DeckEntries;

	private void Awake()
	{
		DeckEntries = DeckEntry.CreateEntries(CharacterEntryPrefab, transform);
		StartButton.onClick.AddListener(() => StartCoroutine(StartQuest_IE()));
	}

	public override void OnMenuActivate()
	{
		base.OnMenuActivate();
		DeckEntry.Refresh(DeckEntries);
	}

	private IEnumerator StartQuest_IE()
	{
		BattleQuestStarter questStarter = SimpleSingleton<BattleQuestStarter>.GetInstance;
		yield return questStarter.LaunchBattleQuest(false);
		if (questStarter.IsSuccess)
		{
			questStarter.GoToBattleScene();
		}
	}
}
