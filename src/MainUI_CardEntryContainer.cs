using System.Collections.Generic;
using Models;
using UnityEngine;

/// <summary>
/// Keeps an entry for each of the user's cards, and their view filtered by CardFilter and sorted by
/// CardSort, rebuilt when either is marked not applied; every card list shows that view.
/// </summary>
public class MainUI_CardEntryContainer : SimpleSingleton<MainUI_CardEntryContainer>
{
	public static CardInventory_Sort CardSort = new CardInventory_Sort();
	public static CardInventory_Filter CardFilter = new CardInventory_Filter();

	public UICardEntry CardEntryPrefab;
	public Transform Holder;

	private readonly Dictionary<UserCard, UICardEntry> cards = new Dictionary<UserCard, UICardEntry>();
	private List<UICardEntry> sortedCardEntries = new List<UICardEntry>();

	protected override void Awake()
	{
		base.Awake();
		CardFilter.Clear();
		MonoSingleton<WebModelData>.GetInstance.UserInfos.card.ForEach(AddEntry);
	}

	private void AddEntry(UserCard card)
	{
		if (cards.ContainsKey(card))
			return;
		UICardEntry entry = Instantiate(CardEntryPrefab, Holder, false);
		entry.Initialize(card);
		cards.Add(card, entry);
		if (CardFilter.FilterPredicate(entry))
		{
			int index = sortedCardEntries.BinarySearch(entry, CardSort.GetComparison());
			sortedCardEntries.Insert(index < 0 ? ~index : index, entry);
		}
	}

	private void RemoveEntry(UserCard card)
	{
		UICardEntry entry;
		if (cards.TryGetValue(card, out entry))
		{
			cards.Remove(card);
			sortedCardEntries.Remove(entry);
			Destroy(entry.gameObject);
		}
	}

	public List<UICardEntry> GetEntries()
	{
		return new List<UICardEntry>(cards.Values);
	}

	public List<UICardEntry> GetFilteredSortedEntries()
	{
		if (!CardFilter.IsApplied)
		{
			sortedCardEntries = GetEntries().FindAll(CardFilter.FilterPredicate);
			CardFilter.SetApplied();
			sortedCardEntries.Sort(CardSort.GetComparison());
			CardSort.SetApplied();
		}
		if (!CardSort.IsApplied)
		{
			sortedCardEntries.Sort(CardSort.GetComparison());
			CardSort.SetApplied();
		}
		return sortedCardEntries;
	}

	public void HideEntry(UICardEntry entry)
	{
		entry.transform.SetParent(Holder, false);
	}

	/// <summary>
	/// Hides the entries a list showed and shows the filtered and sorted ones in the holder, in order.
	/// </summary>
	public List<UICardEntry> ShowEntries(List<UICardEntry> shown, Transform holder)
	{
		shown.ForEach(HideEntry);
		shown = new List<UICardEntry>(GetFilteredSortedEntries());
		shown.ForEach(x => x.transform.SetParent(holder, false));
		return shown;
	}

	public static void AddUserCard(UserCard card)
	{
		if (HasInstance())
			GetInstance.AddEntry(card);
	}

	public static void RemoveUserCard(UserCard card)
	{
		if (HasInstance())
			GetInstance.RemoveEntry(card);
	}

	public static void RefreshCardEntryForUserCard(UserCard card)
	{
		UICardEntry entry;
		if (HasInstance() && GetInstance.cards.TryGetValue(card, out entry))
			entry.Refresh();
	}
}
