using UnityEngine;

namespace Models
{
	/// <summary>
	/// 201607
	/// ログイン時に貰えるイベントボーナス
	/// </summary>
	public class UserEventBonusInfo : WebModelBase
	{
		//キャンペーンID
		public int id { get; set; }

		//現在のキャンペーンカウント変数
		public int cur_cnt { get; set; }
	}
}
