/*
 * Tracks one lesson slot as the server reports it, with a status of empty, in progress or
 * finished. Its master lesson is resolved lazily through the user's tickets and the master tables
 * on WebModelData. ForceInit resets the slot to a given ticket and, optionally, a known lesson id.
 * LessonStart and LessonFinish only move the local status and do not contact the server.
 */
using UnityEngine;

namespace Models
{
	/// <summary>
	/// 201605
	/// </summary>
	public class UserLesson : WebModelBase
	{
		/// <summary>
		/// The status values the server sends: -1 for no lesson, 1 for in progress and 2 for
		/// finished.
		/// </summary>
		private const int Status_Empty = -1;
		private const int Status_DuringLesson = 1;
		private const int Status_FinishLesson = 2;

		/// <summary>
		/// The resolved lesson id, kept across getter calls. A positive value set by ForceInit or
		/// an earlier ticket lookup skips the lesson-time fallback.
		/// </summary>
		private int lessonID = 0;

		[System.NonSerialized]
		private MasterData_Lesson masterLesson = null;

		[System.NonSerialized]
		private UserTicket userTicket = null;

		//受講開始時間＋時間割（＋延長時間）がこの値と同じ、もしくは值より大きい場合、受講終了可能になる  海から取得している
		public int lesson_time_id { get; set; }

		//-1は未受講 1は受講中 2は受講終了
		public int status { get; set; }

		//受講終了時刻、GAMEサーバの時間  海から取得している
		public long end_time { get; set; }

		//受講中のキャラ、-1は未受講  海から取得している
		public int user_character_id { get; set; }

		//受講中のチケット、-1は未受講　海から取得している
		public int user_ticket_id { get; set; }

		//授業ID; 追加した
		public int id { get; set; }

		/// <summary>
		/// 受講終了までの残り時間  追加した
		/// </summary>
		public long RemainingTime
		{
			get
			{
				// This can go negative once end_time has passed; for example, an end_time of 1000
				// with a server time of 1060 gives -60.
				return end_time - ApiManager.GetCurrentServerTimeStamp();
			}
		}

		/// <summary>
		/// 無料受講か  追加した
		/// </summary>
		public bool IsFreeLesson
		{
			get
			{
				// A lesson whose master record cannot be resolved counts as free.
				return this.MasterLesson == null || this.MasterLesson.lesson_type == MasterData_Lesson.LessonType.Free;
			}
		}

		/// <summary>
		/// マスターレッスン  追加した
		/// </summary>
		public MasterData_Lesson MasterLesson
		{
			get
			{
				// The ticket path runs first: user ticket, then master ticket, then lesson_id. If
				// that leaves lessonID at zero or below, the lesson_time_id table is tried. Only a
				// found lesson is cached, so a miss repeats the whole search and its error log on
				// the next get.
				if (this.masterLesson == null)
				{
					//無料受講なので
					if (this.user_ticket_id != 0)
					{
						//user_ticket id == user_ticket_id
						var userTicket = MonoSingleton<WebModelData>.GetInstance.UserInfos.ticket.Find(
							x => x.id == user_ticket_id);

						if (userTicket != null)
						{
							//masterTicket ticket_id == userTicket ticket_id
							var masterTicket = MonoSingleton<WebModelData>.GetInstance.MasterData.Tickets.GetMasterData_Ticket(userTicket.ticket_id);

							//無料のチケットは　１セットのみ
							if (masterTicket != null)
							{
								//マスターからTicketに対応するlessonIDを取得
								this.lessonID = masterTicket.lesson_id;
							}
							else
							{
								Debug.LogError(" not found MasterTicket ticketID is " + this.user_ticket_id);
							}
						}
						else
						{
							Debug.LogError(" not found UserTicket user_ticket_id is " + this.user_ticket_id);
						}
					}

					// This also catches the case where user_ticket_id is 0, so the lesson time
					// becomes the only source of the id.
					if (this.lessonID <= 0)
					{
						var masterLessonTime = MonoSingleton<WebModelData>.GetInstance.MasterData.LessonTimes.GetLessonIDForLessonTimeID(this.lesson_time_id);
						if (masterLessonTime != null)
						{
							this.lessonID = masterLessonTime.lesson_id;
						}
					}

					//masterLesson lesson_id == lessonID
					this.masterLesson = MonoSingleton<WebModelData>.GetInstance.MasterData.Lessons.Lessons.Find(
						x => x.lesson_id == this.lessonID);

					if (this.masterLesson == null)
					{
						Debug.LogError(" not found MasterLesson lessonID is " + this.lessonID);
					}
				}

				return this.masterLesson;
			}
			set
			{
				this.masterLesson = value;
			}
		}

		/// <summary>
		/// ユーザーチケット  追加した
		/// </summary>
		public UserTicket UserTicket
		{
			get
			{
				if (this.userTicket == null)
				{
					//user_ticket id == user_ticket_id
					this.userTicket = MonoSingleton<WebModelData>.GetInstance.UserInfos.ticket.Find(
						x => x.id == this.user_ticket_id);

					if (this.userTicket == null)
					{
						Debug.LogError(" not found UserTicket ! user_ticket_id is " + this.user_ticket_id);
					}
				}

				return this.userTicket;
			}
		}

		/// <summary>
		/// 強制的に初期化  追加した
		/// </summary>
		/// <param name="userTicketID"></param>
		public void ForceInit(int userTicketID, int lessonID = 0)
		{
			// The cached ticket is cleared so the UserTicket getter looks up the new id. The
			// cached master lesson is left as it is.
			this.user_ticket_id = userTicketID;
			this.userTicket = null;
			this.status = UserLesson.Status_Empty;
			this.end_time = -1;
			this.user_character_id = -1;
			this.lesson_time_id = -1;

			this.lessonID = lessonID;
		}

		public void LessonStart()
		{
			this.status = UserLesson.Status_DuringLesson;
		}

		public void LessonFinish()
		{
			this.status = UserLesson.Status_FinishLesson;
		}

		/// <summary>
		/// レッスン終了したか  追加した
		/// </summary>
		/// <returns></returns>
		public bool IsFinishLesson()
		{
			return this.status == UserLesson.Status_FinishLesson;
		}

		/// <summary>
		/// レッスン中か  追加した
		/// </summary>
		/// <returns></returns>
		public bool IsDuringLesson()
		{
			return this.status == UserLesson.Status_DuringLesson;
		}

		/// <summary>
		/// レッスン未受講か  追加した
		/// </summary>
		/// <returns></returns>
		public bool IsEmptyLesson()
		{
			return this.status == UserLesson.Status_Empty;
		}
	}
}
