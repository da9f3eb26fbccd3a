// Stand-in for Unity's Mesh: a named mesh asset with no geometry.
namespace UnityEngine
{
	public sealed class Mesh : Object
	{
	}
}
