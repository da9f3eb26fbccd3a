// Stand-in for Unity's Material: a main texture and a colour.
namespace UnityEngine
{
	public class Material : Object
	{
		public Texture mainTexture { get; set; }
		public Color color { get; set; } = Color.white;
	}
}
