// Stand-in for the game engine's scripting API (UnityEngine): small asset holders — Cubemap, Sprite.
namespace UnityEngine
{
	public sealed class Cubemap : Texture { }

	public sealed class Sprite : Object { }
}
