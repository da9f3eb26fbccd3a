/*
 * Mirrors one user ticket with its status (unused, in use or finished) and its expiry stamp. It
 * links both ways to UserLesson: here the lesson is found by matching user_ticket_id to this id.
 * An unused ticket counts as usable while exp_dt is strictly after the server time, and as expired
 * once exp_dt is at or before it, so exactly one of those two checks holds for it. Tickets in use
 * or finished report false for both.
 */
using UnityEngine;

namespace Models
{
	/// <summary>
	/// 201605
	/// </summary>
	public class UserTicket : WebModelBase
	{
		/// <summary>
		/// These match the raw status integers 0, 1 and 2 sent by the server.
		/// </summary>
		private const int Status_NotUseTicket = 0;
		private const int Status_UsedTicket = 1;
		private const int Status_FinishLessonTicket = 2;

		[System.NonSerialized]
		private MasterData_Ticket masterTicket = null;

		[System.NonSerialized]
		private UserLesson userLesson = null;

		//USER TICKET ID  海から取得している
		public int id { get; set; }

		//キャラクターであればCharcter ID  海から取得している
		public int ticket_id { get; set; }

		//0は未使用、1は使用中　海から取得している
		public int status { get; set; }

		//有効期限　タイムスタンプ  海から取得している
		public long exp_dt { get; set; }

		/// <summary>
		/// チケットの有効期限  追加した
		/// </summary>
		public long TicketLimit
		{
			get
			{
				// This is negative after expiry; for example, an exp_dt of 500 with a server time
				// of 450 gives 50.
				return exp_dt - ApiManager.GetCurrentServerTimeStamp();
			}
		}

		/// <summary>
		/// マスターチケット  追加した
		/// </summary>
		public MasterData_Ticket MasterTicket
		{
			get
			{
				// Only a found record is cached, so a missing ticket_id is searched and logged
				// again on every get.
				if (this.masterTicket == null)
				{
					//masterTicket ticket_id == ticket_id
					this.masterTicket = MonoSingleton<WebModelData>.GetInstance.MasterData.Tickets.Tickets.Find(
						x => x.ticket_id == this.ticket_id);

					if (this.masterTicket == null)
					{
						Debug.LogError(" not found MasterData_Ticket ! ticket_id is " + this.ticket_id);
					}
				}

				return this.masterTicket;
			}
		}

		/// <summary>
		/// ユーザーレッスン  追加した
		/// </summary>
		public UserLesson UserLesson
		{
			get
			{
				if (this.userLesson == null)
				{
					// The first lesson whose user_ticket_id equals this ticket's id wins.
					this.userLesson = MonoSingleton<WebModelData>.GetInstance.UserInfos.lesson.Find(
						x => x.user_ticket_id == this.id);

					if (this.userLesson == null)
					{
						Debug.LogError(" not found UserLesson ! id is " + this.id);
					}
				}

				return this.userLesson;
			}
		}

		public void LessonStart()
		{
			this.status = UserTicket.Status_UsedTicket;
		}

		public void LessonFinish()
		{
			this.status = UserTicket.Status_FinishLessonTicket;
		}

		/// <summary>
		/// 受講していないチケットがあるか  追加した
		/// </summary>
		/// <returns>非受講のチケットが存在するか</returns>
		public bool AbleToUseTicket()
		{
			//期限内および未受講
			return this.status == UserTicket.Status_NotUseTicket && this.exp_dt > ApiManager.GetCurrentServerTimeStamp();
		}

		/// <summary>
		/// チケットの有効期限が切れているか  追加した
		/// </summary>
		/// <returns>チケットの有効期限が切れているか</returns>
		public bool IsExpiration()
		{
			//非受講および期限切れ
			return this.status == UserTicket.Status_NotUseTicket && this.exp_dt <= ApiManager.GetCurrentServerTimeStamp();
		}

		/// <summary>
		/// レッスン開始したチケットか  追加した
		/// </summary>
		/// <returns>受講中のチケットか</returns>
		public bool IsUsedTicket()
		{
			return this.status == UserTicket.Status_UsedTicket;
		}

		/// <summary>
		/// レッスン受講終了したチケットか  追加した
		/// </summary>
		/// <returns>受講済みのチケットか</returns>
		public bool IsFinishLessonTicket()
		{
			return this.status == UserTicket.Status_FinishLessonTicket;
		}
	}
}
