// Stand-in for the game engine's scripting API (UnityEngine): UIVertex, one vertex of a UI mesh.
namespace UnityEngine
{
	public struct UIVertex { }
}
