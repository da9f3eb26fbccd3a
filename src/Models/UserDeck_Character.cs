using System.Collections.Generic;

namespace Models
{
	/// <summary>
	/// One slot of a deck: a main card and the gadgets equipped on it, by their user ids.
	/// </summary>
	public class UserDeck_Character : WebModelBase
	{
		public int user_card_id { get; set; }
		public List<int> user_gadget_ids { get; set; }

		/// <summary>
		/// Null for an empty slot or a card the user no longer has.
		/// </summary>
		public UserCard MainCard
		{
			get
			{
				var cards = MonoSingleton<WebModelData>.GetInstance.UserInfos.card;
				return cards == null ? null : cards.Find(x => x.id == this.user_card_id);
			}
		}

		/// <summary>
		/// The equipped gadgets that the user still has, in slot order.
		/// </summary>
		public List<UserGadget> Gadgets
		{
			get
			{
				var result = new List<UserGadget>();
				var gadgets = MonoSingleton<WebModelData>.GetInstance.UserInfos.gadget;
				if (this.user_gadget_ids == null || gadgets == null) { return result; }
				foreach (var gadgetId in this.user_gadget_ids)
				{
					var gadget = gadgets.Find(x => x.id == gadgetId);
					if (gadget != null) { result.Add(gadget); }
				}
				return result;
			}
		}
	}
}
