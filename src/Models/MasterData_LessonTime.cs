/*
 * A row of the lesson times table with no members beyond its columns.
 */
namespace Models
{
	[System.Serializable]
	public class MasterData_LessonTime : master_lesson_times_data
	{
	}
}
