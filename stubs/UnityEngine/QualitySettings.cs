// Stand-in for Unity's QualitySettings: four named quality levels and the current one.
namespace UnityEngine
{
	public static class QualitySettings
	{
		static readonly string[] levelNames = { "Low", "Medium", "High", "Ultra" };
		const int DefaultLevel = 2;
		static int level = DefaultLevel;

		internal static void Reset() { level = DefaultLevel; }

		public static string[] names { get { return (string[])levelNames.Clone(); } }

		public static int GetQualityLevel() { return level; }

		public static void SetQualityLevel(int index) { level = Mathf.Clamp(index, 0, levelNames.Length - 1); }
	}
}
