/*
 * Holds the coin, experience and points granted for a quest.
 */
using UnityEngine;

namespace Models
{
	public class QuestRewardInfo : WebModelBase
	{
		public QuestRewardInfo()
		{
		}

		//貰ったコイン数
		public int coin {get;set;}
		//貰った経験値
		public int exp {get;set;}
		//貰ったポイント
		public int point {get;set;}

	}
}
