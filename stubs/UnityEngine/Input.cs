// Stand-in for Unity's Input: mouse buttons and touches fed by the engine loop for the next frame.
namespace UnityEngine
{
	public static class Input
	{
		/// <summary>
		/// Three slots, so only buttons 0 to 2 can be read here; Unity accepts further mouse
		/// buttons.
		/// </summary>
		internal static readonly bool[] previous = new bool[3];
		internal static readonly bool[] current = new bool[3];
		internal static readonly bool[] next = new bool[3];
		internal static Touch[] m_Touches = new Touch[0];
		internal static Touch[] m_NextTouches = new Touch[0];

		internal static void BeginFrame()
		{
			for (int i = 0; i < current.Length; i++) {
				previous[i] = current[i];
				current[i] = next[i];
			}
			m_Touches = m_NextTouches;
			m_NextTouches = new Touch[0];
		}

		public static bool GetMouseButton(int button)
		{
			return current[button];
		}

		public static bool GetMouseButtonDown(int button)
		{
			return current[button] && !previous[button];
		}

		public static bool GetMouseButtonUp(int button)
		{
			return !current[button] && previous[button];
		}

		public static int touchCount
		{
			get { return m_Touches.Length; }
		}

		public static Touch[] touches
		{
			get { return (Touch[])m_Touches.Clone(); }
		}
	}
}
