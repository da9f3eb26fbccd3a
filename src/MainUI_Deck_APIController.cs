/*
 * Turns a deck into a request body, with one entry for each slot holding its main card id and
 * gadget ids, and sends it to deck/save.
 */
using Models;
using System.Collections;
using UnityEngine;

/// <summary>
/// Saves a deck on the game server.
/// </summary>
public class MainUI_Deck_APIController : APIGenericController
{
	public Coroutine DoSaveDeckAPI(UserDeck deck)
	{
		ArrayList characters = new ArrayList();
		foreach (UserDeck_Character deckCharacter in deck.DeckCharacters)
		{
			Hashtable slot = new Hashtable();
			slot["user_card_id"] = deckCharacter.user_card_id;
			slot["user_gadget_ids"] = deckCharacter.user_gadget_ids;
			characters.Add(slot);
		}
		Hashtable data = new Hashtable();
		data["deck_id"] = deck.deck_id;
		data["DeckCharacters"] = characters;
		// Returns the request's coroutine so that a caller can wait for the reply.
		return LaunchRequest("deck/save", data, true);
	}
}
