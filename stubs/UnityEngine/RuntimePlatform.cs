// Stand-in for Unity's RuntimePlatform: the platform the code names.
namespace UnityEngine
{
	public enum RuntimePlatform { Android = 11 }
}
