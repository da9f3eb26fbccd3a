/*
 * Lists every master-data card twice, once as a tappable row in the usable list and once as a row
 * parked under TempFolder, and moves a card between the usable and will-load lists when either row
 * is tapped. Create must run first: it fills UsableEntryObjects and WillLoadEntryObjcts, which
 * Notify then searches by display name. Each move also adds or removes the card's id in
 * playerDeckOverrider.DeckEntries, so WillLoadEntries and DeckEntries change together. The
 * selection is complete at exactly two cards.
 */
using System.Collections.Generic;
using UnityEngine;

public class DebugMapSelection_PlayerDeck : ADebugMapTestSelection
{
	[SerializeField]
	private PlayerDeckOverrider playerDeckOverrider;

	/// <summary>
	/// The "id - name" label is the only key linking a row to its card; for card_id 5 and card_name
	/// "Slime" it gives "5 - Slime", and Notify finds the card again by rebuilding this string.
	/// </summary>
	public static string GetName(Models.MasterData_Card card)
	{
		return string.Format ("{0} - {1}", card.card_id, card.card_name);
	}

	public override void Create ()
	{
		// The card list is filled from the cache only when it is not yet loaded, so both loops
		// below iterate over the cards.
		if (!WebModelData.GetInstance.MasterData.Cards.IsLoaded) {
			WebModelData.GetInstance.MasterData.Cards.LoadDataFromCache ();
		}

		foreach (Models.MasterData_Card card in WebModelData.GetInstance.MasterData.Cards.Cards) {
			GameObject element = Instantiate (entryObjectPrefab);
			DebugMapTestEntry entry = element.GetComponent<DebugMapTestEntry> ();
			entry.Initialize (DebugMapTestEntry.EntryType.UsableEntry, GetName (card), this.Notify);
			element.transform.SetParent (UsableEntrisParant, false);
			UsableEntryObjects.Add (entry);
		}

		// A second row for the same card, used when it is picked; it waits under TempFolder until
		// Notify moves it to WillLoadEntrisParant.
		foreach (Models.MasterData_Card card in WebModelData.GetInstance.MasterData.Cards.Cards) {
			GameObject element = Instantiate (entryObjectPrefab);
			DebugMapTestEntry entry = element.GetComponent<DebugMapTestEntry> ();
			entry.Initialize (DebugMapTestEntry.EntryType.WillLoadEntry, GetName (card), this.Notify);
			element.transform.SetParent (TempFolder, false);
			WillLoadEntryObjcts.Add (entry);
		}
	}

	public override void Notify (string cardName, DebugMapTestEntry.EntryType entryType)
	{
		if (entryType == DebugMapTestEntry.EntryType.UsableEntry) {
			// Find returns the first row whose label matches, so rows are matched to cards purely
			// by label.
			var usableEntry = UsableEntryObjects.Find (v => v.EntryName == cardName);
			usableEntry.SetActiveObject (false);

			var willLoadEntry = WillLoadEntryObjcts.Find (v => v.EntryName == cardName);
			willLoadEntry.SetActiveObject (true);
			willLoadEntry.transform.SetParent (WillLoadEntrisParant, false);
			WillLoadEntries.Add (willLoadEntry);
			// The card's id is added to the deck here and removed from it in the branch below,
			// keeping the deck in step with WillLoadEntries.
			playerDeckOverrider.DeckEntries.Add (WebModelData.GetInstance.MasterData.Cards.Cards.Find (x => GetName (x) == cardName).card_id);
		} else if (entryType == DebugMapTestEntry.EntryType.WillLoadEntry) {
			var usableEntry = UsableEntryObjects.Find (v => v.EntryName == cardName);
			usableEntry.SetActiveObject (true);

			var willLoadEntry = WillLoadEntryObjcts.Find (v => v.EntryName == cardName);
			willLoadEntry.SetActiveObject (false);
			willLoadEntry.transform.SetParent (TempFolder, false);
			WillLoadEntries.Remove (willLoadEntry);
			playerDeckOverrider.DeckEntries.Remove (WebModelData.GetInstance.MasterData.Cards.Cards.Find (x => GetName (x) == cardName).card_id);
		}

		// Runs after both branches so the usable list is re-blocked or unblocked to match the new
		// count.
		this.SetActiveUsableListButton ();
	}

	public override	bool IsSatisfyCondition ()
	{
		// Exactly two picked cards are required; AbleToAdd stops a third from being added.
		return WillLoadEntries.Count == 2;
	}

	private bool AbleToAdd ()
	{
		return WillLoadEntries.Count < 2;
	}

	private void SetActiveUsableListButton ()
	{
		// At one pick, every row except the picked card is unblocked; at two picks, every usable
		// row is blocked until one is removed.
		if (this.AbleToAdd ()) {
			foreach (DebugMapTestEntry entry in UsableEntryObjects) {
				bool active = !(WillLoadEntries.Exists (x => x.EntryName == entry.EntryName));
				entry.SetActiveObject (active);
			}
		} else {
			foreach (DebugMapTestEntry entry in UsableEntryObjects) {
				entry.SetActiveObject (false);
			}
		}
	}
}
