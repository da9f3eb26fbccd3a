// Stand-in for Unity's Sprite: a named image over a texture.
namespace UnityEngine
{
	public sealed class Sprite : Object
	{
		internal Sprite(Texture2D texture)
		{
			this.texture = texture;
		}

		public Texture2D texture { get; private set; }
	}
}
