using System;
using System.Collections.Generic;
using Models;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The sort window of the card and gadget lists: a button for each sort and each filter choice; the
/// confirm hands the choice on to the lists (the cards' through their sort cache) and closes.
/// </summary>
public class DialogInventorySortController : ADialog
{
	public Button ConfirmButton;
	public Button ChoiceButtonPrefab;
	public List<Button> ChoiceButtons = new List<Button>();

	private Action onConfirm;

	protected override void Awake()
	{
		this.ConfirmButton.onClick.AddListener(this.OnTap_Confirm);
		base.Awake();
	}

	/// <summary>
	/// Sorts, and a switch per element that the master cards hold; every element switched off matches no card.
	/// </summary>
	public void OpenForCards(ACardSortCache cache, Action onConfirm)
	{
		this.ClearChoices();
		cache.TempCardSort.Copy(MainUI_CardEntryContainer.CardSort);
		cache.TempCardFilter.Copy(MainUI_CardEntryContainer.CardFilter);
		foreach (CardInventory_Sort.Sorts sort in Enum.GetValues(typeof(CardInventory_Sort.Sorts)))
		{
			this.AddChoice("Sort_" + sort, () => cache.TempCardSort.SetSort(sort));
		}
		int allElements = 0;
		List<int> elements = new List<int>();
		foreach (MasterData_Card card in MonoSingleton<WebModelData>.GetInstance.MasterData.Cards.Cards)
		{
			if ((allElements & (1 << card.element_id)) == 0)
			{
				allElements |= 1 << card.element_id;
				elements.Add(card.element_id);
			}
		}
		foreach (int element in elements)
		{
			this.AddChoice("Element_" + element, () => {
				int mask = cache.TempCardFilter.elementFilter == int.MaxValue ? allElements : cache.TempCardFilter.elementFilter;
				mask ^= 1 << element;
				cache.TempCardFilter.elementFilter = mask == allElements ? int.MaxValue : mask;
			});
		}
		this.onConfirm = () => {
			cache.ReadyToConfirm();
			onConfirm();
		};
		this.Open();
	}

	/// <summary>
	/// Sorts, all gadgets, and one choice per master gadget.
	/// </summary>
	public void OpenForGadgets(Action onConfirm)
	{
		this.ClearChoices();
		GadgetInventory_Sort.Sorts chosenSort = MainUI_GadgetEntryContainer.GadgetSort.CurrentSort;
		GadgetInventory_Filter chosenFilter = new GadgetInventory_Filter();
		chosenFilter.Copy(MainUI_GadgetEntryContainer.GadgetFilter);
		foreach (GadgetInventory_Sort.Sorts sort in Enum.GetValues(typeof(GadgetInventory_Sort.Sorts)))
		{
			this.AddChoice("Sort_" + sort, () => chosenSort = sort);
		}
		this.AddChoice("Gadget_All", () => chosenFilter.GadgetID = -1);
		foreach (MasterData_Gadget gadget in MonoSingleton<WebModelData>.GetInstance.MasterData.Gadgets.Gadgets)
		{
			int gadgetId = gadget.gadget_id;
			this.AddChoice("Gadget_" + gadgetId, () => chosenFilter.GadgetID = gadgetId);
		}
		this.onConfirm = () => {
			MainUI_GadgetEntryContainer.GadgetSort.SetSort(chosenSort);
			MainUI_GadgetEntryContainer.GadgetFilter.Copy(chosenFilter);
			onConfirm();
		};
		this.Open();
	}

	private void ClearChoices()
	{
		this.ChoiceButtons.ForEach(x => Destroy(x.gameObject));
		this.ChoiceButtons.Clear();
	}

	private void AddChoice(string choiceName, UnityEngine.Events.UnityAction onTap)
	{
		Button button = Instantiate(this.ChoiceButtonPrefab, this.transform);
		button.name = choiceName;
		button.onClick.AddListener(onTap);
		this.ChoiceButtons.Add(button);
	}

	public void OnTap_Confirm()
	{
		Action action = this.onConfirm;
		this.onConfirm = null;
		this.Close();
		if (action != null) { action(); }
	}
}
