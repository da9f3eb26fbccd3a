// Stand-in for Unity's UI ScrollRect: a scroll view that the code only turns on and off.
namespace UnityEngine.UI
{
	public class ScrollRect : MonoBehaviour
	{
	}
}
