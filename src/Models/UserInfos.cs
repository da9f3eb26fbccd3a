using System.Collections.Generic;

namespace Models
{
	/// <summary>
	/// The user's data as the game server last sent it.
	/// </summary>
	public class UserInfos : WebModelBase
	{
		public string view_id { get; set; }
		public string nickname { get; set; }
		public string auth_key { get; set; }
		public int level { get; set; }
		public int tutorial { get; set; }
		public int gadget_max { get; set; }
		public List<int> title { get; set; }

		public List<UserCharacter> character { get; set; }
		public List<UserCard> card { get; set; }
		public List<UserGadget> gadget { get; set; }
		public List<UserDeck> deck { get; set; }
		public List<UserItemInfo> item { get; set; }
		public List<UserStone> stone { get; set; }
		public List<UserTicket> ticket { get; set; }
		public List<UserLesson> lesson { get; set; }
		public List<UserQuestModel> quest { get; set; }
		public UserPresentContainer present { get; set; }
		public UserLoginInfos login { get; set; }

		/// <summary>
		/// Which of the decks the user plays with.
		/// </summary>
		public int CurrentDeckIndex { get; set; }

		/// <summary>
		/// Null while the index points at no deck.
		/// </summary>
		public UserDeck CurrentDeck
		{
			get
			{
				if (this.deck == null || this.CurrentDeckIndex < 0 || this.CurrentDeckIndex >= this.deck.Count) { return null; }
				return this.deck[this.CurrentDeckIndex];
			}
		}

		/// <summary>
		/// How many gadgets the user's box holds.
		/// </summary>
		public int GetGadgetInventorySize()
		{
			return this.gadget_max;
		}

		public int GetItemCount(MasterData_Item.Items itemID)
		{
			var userItem = this.item == null ? null : this.item.Find(x => x.ItemID == itemID);
			return userItem == null ? 0 : userItem.num;
		}

		/// <summary>
		/// The purchase currency the user holds, free and paid together.
		/// </summary>
		public int GetTotalPurchaseItemCount()
		{
			return this.GetItemCount(MasterData_Item.Items.FreePurchaseItem) + this.GetItemCount(MasterData_Item.Items.PaidPurchaseItem);
		}

		public UserCharacter GetUserCharacterForCharacterID(int characterID)
		{
			return this.character == null ? null : this.character.Find(x => x.character_id == characterID);
		}
	}
}
