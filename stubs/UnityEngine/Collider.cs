// Stand-in for the game engine's scripting API (UnityEngine): Collider and MeshCollider, plain holders (there is no physics here).
namespace UnityEngine
{
	public class Collider : Component { }

	public class MeshCollider : Collider { }
}
