/*
 * Groups the reward lists the server returns by category, with achievements given only as ids.
 */
using System.Collections.Generic;

namespace Models
{
	public class UserRewardModel : WebModelBase
	{
		public List<UserItemInfo> item { get; set; }
		public List<UserCharacter> character { get; set; }
		public List<UserCard> card { get; set; }
		public List<UserTicket> ticket { get; set; }
		public List<UserStone> stone { get; set; }
		public List<int> achievement { get; set; }
	}
}
