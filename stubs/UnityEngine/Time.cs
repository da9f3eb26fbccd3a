// Stand-in for Unity's Time: moves only when the engine loop steps a frame.
namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }

		public static float realtimeSinceStartup
		{
			get { return time; }
		}
	}
}
