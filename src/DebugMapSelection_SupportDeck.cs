/*
 * Builds the same paired usable and will-load card lists as the player-deck selection, reusing its
 * "id - name" labels, but records picks in playerDeckOverrider.SupportDeckEntries. Create must run
 * before taps reach Notify, because Notify looks up rows in the lists that Create fills. Up to two
 * cards can be picked. IsSatisfyCondition always returns true, so zero, one or two support cards
 * all count as complete.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DebugMapSelection_SupportDeck : ADebugMapTestSelection
{
	[SerializeField]
	private PlayerDeckOverrider playerDeckOverrider;

	public override void Create ()
	{
		// Loads cached card data only if it is not loaded yet, so the loops below have cards to
		// iterate over.
		if (!WebModelData.GetInstance.MasterData.Cards.IsLoaded) {
			WebModelData.GetInstance.MasterData.Cards.LoadDataFromCache ();
		}

		foreach (Models.MasterData_Card card in WebModelData.GetInstance.MasterData.Cards.Cards) {
			GameObject element = Instantiate (entryObjectPrefab);
			DebugMapTestEntry entry = element.GetComponent<DebugMapTestEntry> ();
			entry.Initialize (DebugMapTestEntry.EntryType.UsableEntry, DebugMapSelection_PlayerDeck.GetName (card), this.Notify);
			element.transform.SetParent (UsableEntrisParant, false);
			UsableEntryObjects.Add (entry);
		}

		// Each card also gets a will-load row kept under TempFolder; Notify later reparents it
		// when the card is picked.
		foreach (Models.MasterData_Card card in WebModelData.GetInstance.MasterData.Cards.Cards) {
			GameObject element = Instantiate (entryObjectPrefab);
			DebugMapTestEntry entry = element.GetComponent<DebugMapTestEntry> ();
			entry.Initialize (DebugMapTestEntry.EntryType.WillLoadEntry, DebugMapSelection_PlayerDeck.GetName (card), this.Notify);
			element.transform.SetParent (TempFolder, false);
			WillLoadEntryObjcts.Add (entry);
		}
	}

	public override void Notify (string cardName, DebugMapTestEntry.EntryType entryType)
	{
		if (entryType == DebugMapTestEntry.EntryType.UsableEntry) {
			var usableEntry = UsableEntryObjects.Find (v => v.EntryName == cardName);
			usableEntry.SetActiveObject (false);

			var willLoadEntry = WillLoadEntryObjcts.Find (v => v.EntryName == cardName);
			willLoadEntry.SetActiveObject (true);
			willLoadEntry.transform.SetParent (WillLoadEntrisParant, false);
			WillLoadEntries.Add (willLoadEntry);
			// The id is found by matching the tapped label to a card's rebuilt label, then added
			// to the support deck.
			playerDeckOverrider.SupportDeckEntries.Add (WebModelData.GetInstance.MasterData.Cards.Cards.Find (x => DebugMapSelection_PlayerDeck.GetName (x) == cardName).card_id);
		} else if (entryType == DebugMapTestEntry.EntryType.WillLoadEntry) {
			var usableEntry = UsableEntryObjects.Find (v => v.EntryName == cardName);
			usableEntry.SetActiveObject (true);

			var willLoadEntry = WillLoadEntryObjcts.Find (v => v.EntryName == cardName);
			willLoadEntry.SetActiveObject (false);
			willLoadEntry.transform.SetParent (TempFolder, false);
			WillLoadEntries.Remove (willLoadEntry);
			// Removes the same card id from the support deck when its will-load row is tapped,
			// mirroring the add above.
			playerDeckOverrider.SupportDeckEntries.Remove (WebModelData.GetInstance.MasterData.Cards.Cards.Find (x => DebugMapSelection_PlayerDeck.GetName (x) == cardName).card_id);
		}

		this.SetActiveUsableListButton ();
	}

	public override	bool IsSatisfyCondition ()
	{
		// No minimum is enforced, unlike the player deck, which needs exactly two.
		return true;
	}

	private bool AbleToAdd ()
	{
		return WillLoadEntries.Count < 2;
	}

	private void SetActiveUsableListButton ()
	{
		// Below two picks, only rows not already picked are unblocked; at two picks, all usable
		// rows are blocked.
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
