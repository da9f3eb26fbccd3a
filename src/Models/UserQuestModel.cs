/*
 * Holds a user's play count and win count for one quest.
 */
namespace Models
{
	/// <summary>
	/// 201604
	/// </summary>
	public class UserQuestModel : WebModelBase
	{
		public int quest_id { get; set; }
		public int total_cnt { get; set; }
		public int win_cnt { get; set; }
	}
}
