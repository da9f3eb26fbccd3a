namespace Models
{
	[System.Serializable]
	public class MasterData_Lesson : master_lessons_data
	{
		public enum LessonType
		{
			Free = 0,
		}

		/// <summary>
		/// The lesson_type column as its enum.
		/// </summary>
		public new LessonType lesson_type { get { return (LessonType)base.lesson_type; } }
	}
}
