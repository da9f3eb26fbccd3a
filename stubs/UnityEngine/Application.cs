// Stand-in for Unity's Application: the data folder that the host or a test sets, OpenURL logged.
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

		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL: " + url);
		}
	}
}
