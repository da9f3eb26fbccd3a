/*
 * A user's deck: an id and its slots, each holding a card and its gadgets.
 */
using System.Collections.Generic;

namespace Models
{
	public class UserDeck : WebModelBase
	{
		public int deck_id { get; set; }
		public List<UserDeck_Character> DeckCharacters { get; set; }
	}
}
