/*
 * The lesson times table, exposing its rows and searching them by lesson time id.
 */
using System.Collections.Generic;

namespace Models
{
	/// <summary>
	/// The lesson times master table.
	/// </summary>
	[System.Serializable]
	public class MasterData_LessonTimes : MasterDataCached<MasterData_LessonTimes, MasterData_LessonTime>
	{
		protected override string DataName { get { return "lesson_times"; } }

		public List<MasterData_LessonTime> LessonTimes { get { return this.Datas; } }

		public MasterData_LessonTime GetLessonIDForLessonTimeID(int lessonTimeId)
		{
			// Returns the whole row with that lesson_time_id, or null when no row has it.
			return this.Datas.Find(x => x.lesson_time_id == lessonTimeId);
		}
	}
}
