// Stand-in for the game engine's scripting API (UnityEngine): Rigidbody2D, a plain holder (there is no physics here).
namespace UnityEngine
{
	public sealed class Rigidbody2D : Component { }
}
