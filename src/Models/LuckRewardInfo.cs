/*
 * Holds the result of a luck grant: the view ID to show and the rewards granted.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Models
{
	public class LuckRewardInfo : WebModelBase
	{
		public LuckRewardInfo()
		{
		}
		//ラック付与が発生した時に表示するビューのID
		public string view_id {get;set;}
		//報酬リスト
		public List<RewardInfo> reward { get; set; }
	}
}
