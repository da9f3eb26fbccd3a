// Stand-in for Unity's Application: the data folder that the host or a test sets, the platform, OpenURL logged.
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		private static string dataPath = Path.Combine(Path.GetTempPath(), "game-data");

		public static string persistentDataPath
		{
			get {
				Directory.CreateDirectory(dataPath);
				return dataPath;
			}
			internal set { dataPath = value; }
		}

		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;

		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL: " + url);
		}
	}
}
