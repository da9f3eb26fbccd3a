using Models;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Chooses what goes into a deck slot: it lists the user's cards and gadgets, a gadget set in a
/// deck being locked; a free gadget asks to confirm, and the confirmation puts it into the slot
/// and saves the deck.
/// </summary>
public class MainUI_Deck_ObjectSelectionController : AUIMenuEventListener
{
	[Serializable]
	public class CardList
	{
		public UICardEntry EntryPrefab;
		public Transform Holder;
		public List<UICardEntry> cardEntries = new List<UICardEntry>();

		/// <summary>
		/// Both lists are filled for the menu's slot.
		/// </summary>
		public bool IsRefreshed { get; set; }
	}

	[Serializable]
	public class GadgetList
	{
		public UIGadgetEntry EntryPrefab;
		public Transform Holder;
		public List<UIGadgetEntry> gadgetEntries = new List<UIGadgetEntry>();
	}

	[Serializable]
	public class Confirmation
	{
		public Button ConfirmButton;
	}

	/// <summary>
	/// Set in a deck.
	/// </summary>
	public const int LockMask_Deck = 1;

	private static UserDeck_Character targetCharacter;
	private static int targetSlot;

	public MainUI_Deck_APIController APIController;
	public CardList CardInventory;
	public GadgetList GadgetInventory;
	public Confirmation ObjectConfirmation;

	private UIGadgetEntry selectedEntry;

	public static Coroutine OpenForSubCard(UserDeck_Character deckCharacter, int slot)
	{
		targetCharacter = deckCharacter;
		targetSlot = slot;
		return MonoSingleton<UIMenuManager>.GetInstance.OpenMenu(UIMenuDefinitions.Menu.Deck_ObjectSelection);
	}

	private void Awake()
	{
		ObjectConfirmation.ConfirmButton.onClick.AddListener(() => StartCoroutine(Confirm_IE()));
	}

	public override void OnMenuActivate()
	{
		base.OnMenuActivate();
		selectedEntry = null;
		ObjectConfirmation.ConfirmButton.gameObject.SetActive(false);
		UserInfos userInfos = MonoSingleton<WebModelData>.GetInstance.UserInfos;
		CardInventory.cardEntries.ForEach(x => Destroy(x.gameObject));
		CardInventory.cardEntries.Clear();
		foreach (UserCard card in userInfos.card)
		{
			UICardEntry entry = Instantiate(CardInventory.EntryPrefab, CardInventory.Holder, false);
			entry.Initialize(card);
			CardInventory.cardEntries.Add(entry);
		}
		GadgetInventory.gadgetEntries.ForEach(x => Destroy(x.gameObject));
		GadgetInventory.gadgetEntries.Clear();
		foreach (UserGadget gadget in userInfos.gadget)
		{
			UIGadgetEntry entry = Instantiate(GadgetInventory.EntryPrefab, GadgetInventory.Holder, false);
			entry.Initialize(gadget);
			entry.lockMask = userInfos.deck.Exists(x => x.DeckCharacters.Exists(y => y.user_gadget_ids != null && y.user_gadget_ids.Contains(gadget.id))) ? LockMask_Deck : 0;
			entry.SetInteractive(entry.lockMask == 0);
			entry.Button.onClick.AddListener(() => OnTap_Gadget(entry));
			GadgetInventory.gadgetEntries.Add(entry);
		}
		CardInventory.IsRefreshed = true;
	}

	public override void OnMenuDeactivate()
	{
		base.OnMenuDeactivate();
		CardInventory.IsRefreshed = false;
	}

	private void OnTap_Gadget(UIGadgetEntry entry)
	{
		selectedEntry = entry;
		ObjectConfirmation.ConfirmButton.gameObject.SetActive(true);
	}

	private IEnumerator Confirm_IE()
	{
		if (targetCharacter.user_gadget_ids == null)
		{
			targetCharacter.user_gadget_ids = new List<int>();
		}
		List<int> gadgetIds = targetCharacter.user_gadget_ids;
		if (targetSlot < gadgetIds.Count)
		{
			gadgetIds[targetSlot] = selectedEntry.Gadget.id;
		}
		else
		{
			gadgetIds.Add(selectedEntry.Gadget.id);
		}
		UserDeck deck = MonoSingleton<WebModelData>.GetInstance.UserInfos.deck.Find(x => x.DeckCharacters.Contains(targetCharacter));
		yield return APIController.DoSaveDeckAPI(deck);
		MonoSingleton<UIMenuManager>.GetInstance.CloseCurrentMenu();
	}
}
