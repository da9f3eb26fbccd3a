// Stand-in for Unity's Application: the data folder that the host or a test sets, OpenURL logged, logged messages handed to logMessageReceived.
using System.IO;

namespace UnityEngine
{
	public enum LogType
	{
		Error,
		Assert,
		Warning,
		Log,
		Exception
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		public static event LogCallback logMessageReceived;

		internal static void CallLogCallback(string condition, string stackTrace, LogType type)
		{
			LogCallback callback = logMessageReceived;
			if (callback != null) {
				callback(condition, stackTrace, type);
			}
		}

		private static string dataPath = Path.Combine(Path.GetTempPath(), "game-data");

		public static string persistentDataPath
		{
			get {
				Directory.CreateDirectory(dataPath);
				return dataPath;
			}
			internal set { dataPath = value; }
		}

		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL: " + url);
		}
	}
}
