/*
 * Holds the login counters the server sends, plus a local flag that records whether the login
 * bonus window has already been handled this session. The window is wanted only when the server
 * has counted at least one login and the flag is still unset.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Models
{
	/// <summary>
	/// 201607
	/// ログイン情報
	/// </summary>
	public class UserLoginInfos : WebModelBase
	{
		//トータルログイン日数
		public int total_cnt { get; set; }

		//連続日数（落ちてきた値をそのまま使うので注意）
		public int continue_cnt { get; set; }

		//無課金進行日数（落ちてきた値をそのまま使うので注意）
		public int inactive_days { get; set; }

		//ログインボーナスが取れない状態か(カンストか7日分もらった状態）
		public int comeback_rank { get; set; }

		//ログインボーナスで取れる日数
		public int comeback_day { get; set; }

		//ログインボーナスで取れるアイテムの個数
		public int comeback_remain_cnt { get; set; }

		//ログイン時に貰えるイベントボーナス
		public List<UserEventBonusInfo> event_bonus { get; set; }

		/// <summary>
		/// ログインボーナスをもらう　追加した
		/// </summary>
		public bool HaveToViewLoginBonusWindow
		{
			get
			{
				// For example, a total_cnt of 0 never shows the window, whatever the flag says.
				return this.total_cnt > 0 && !this.receivedLoginBonus;
			}
		}

		private bool receivedLoginBonus = false;

		/// <summary>
		/// ログインボーナスをもらった  追加した
		/// </summary>
		/// <param name="receivedLoginBonus"></param>
		public void SetReceivedLoginBonus(bool receivedLoginBonus)
		{
			this.receivedLoginBonus = receivedLoginBonus;
		}
	}
}
