// Stand-in for Unity's UI ScrollRect: a scroll view that the code turns on and off and scrolls (1 is the top).
namespace UnityEngine.UI
{
	public class ScrollRect : MonoBehaviour
	{
		public float verticalNormalizedPosition { get; set; } = 1f;
	}
}
