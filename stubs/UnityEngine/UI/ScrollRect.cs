// Stand-in for Unity UI's ScrollRect: a scroll view that the code only turns on and off.
namespace UnityEngine.UI
{
	public class ScrollRect : MonoBehaviour
	{
	}
}
