using System.Collections.Generic;

namespace Models
{
	/// <summary>
	/// Another player as the server lists them for support: who they are and the card they lend.
	/// </summary>
	public class UserFriendModel : WebModelBase
	{
		public class FriendUser : WebModelBase
		{
			public string view_id { get; set; }
			public string nickname { get; set; }
			public int level { get; set; }
			public List<int> achieve { get; set; }
		}

		public class FriendCard : WebModelBase
		{
			public int card_id { get; set; }
			public int level { get; set; }
			public int luck { get; set; }
		}

		public class FriendGadget : WebModelBase
		{
			public int gadget_id { get; set; }
			public int level { get; set; }
		}

		public FriendUser user { get; set; }
		public FriendCard main { get; set; }
		public List<FriendGadget> sub { get; set; }
		public int character_level { get; set; }
	}
}
