// Stand-in for the game engine's scripting API (UnityEngine): Canvas, a plain UI holder.
namespace UnityEngine
{
	public sealed class Canvas : Behaviour { }
}
