// Stand-in for the game engine's scripting API (UnityEngine): small asset holders — Cubemap, Sprite, Font.
namespace UnityEngine
{
	public sealed class Cubemap : Texture
	{
		public Cubemap(int size, TextureFormat format, bool mipmap) { m_Width = m_Height = size; }
	}

	public sealed class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect };
	}

	public sealed class Font : Object { }
}
