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
		public Transform Holder;
		public Button SortButton;
		public List<UICardEntry> cardEntries = new List<UICardEntry>();

		/// <summary>
		/// Both lists are filled for the menu's slot.
		/// </summary>
		public bool IsRefreshed { get; set; }
	}

	[Serializable]
	public class GadgetList
	{
		public Transform Holder;
		public Button SortButton;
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
	private readonly CardInventorySortCache cardSortCache = new CardInventorySortCache();

	public static Coroutine OpenForSubCard(UserDeck_Character deckCharacter, int slot)
	{
		targetCharacter = deckCharacter;
		targetSlot = slot;
		return MonoSingleton<UIMenuManager>.GetInstance.OpenMenu(UIMenuDefinitions.Menu.Deck_ObjectSelection);
	}

	private void Awake()
	{
		ObjectConfirmation.ConfirmButton.onClick.AddListener(() => StartCoroutine(Confirm_IE()));
		CardInventory.SortButton.onClick.AddListener(() => MonoSingleton<DialogManager>.GetInstance.InventorySortController.OpenForCards(cardSortCache, ShowCards));
		GadgetInventory.SortButton.onClick.AddListener(() => MonoSingleton<DialogManager>.GetInstance.InventorySortController.OpenForGadgets(ShowGadgets));
	}

	public override void OnMenuActivate()
	{
		base.OnMenuActivate();
		selectedEntry = null;
		ObjectConfirmation.ConfirmButton.gameObject.SetActive(false);
		ShowCards();
		ShowGadgets();
		CardInventory.IsRefreshed = true;
	}

	public override void OnMenuDeactivate()
	{
		base.OnMenuDeactivate();
		CardInventory.IsRefreshed = false;
	}

	/// <summary>
	/// The card list shows the shared card entries, filtered and sorted; here a tap on them does nothing.
	/// </summary>
	private void ShowCards()
	{
		CardInventory.cardEntries = MainUI_CardEntryContainer.GetInstance.ShowEntries(CardInventory.cardEntries, CardInventory.Holder);
		CardInventory.cardEntries.ForEach(x => x.Button.onClick.RemoveAllListeners());
	}

	private void ShowGadgets()
	{
		UserInfos userInfos = MonoSingleton<WebModelData>.GetInstance.UserInfos;
		GadgetInventory.gadgetEntries = MainUI_GadgetEntryContainer.GetInstance.ShowEntries(GadgetInventory.gadgetEntries, GadgetInventory.Holder);
		foreach (UIGadgetEntry entry in GadgetInventory.gadgetEntries)
		{
			entry.lockMask = userInfos.deck.Exists(x => x.DeckCharacters.Exists(y => y.user_gadget_ids != null && y.user_gadget_ids.Contains(entry.Gadget.id))) ? LockMask_Deck : 0;
			entry.SetInteractive(entry.lockMask == 0);
			entry.Button.onClick.RemoveAllListeners();
			entry.Button.onClick.AddListener(() => OnTap_Gadget(entry));
		}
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
