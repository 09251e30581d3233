// Stand-in for the game engine's scripting API (UnityEngine): Mesh, geometry reduced to its (settable) bounds.
namespace UnityEngine
{
	public sealed class Mesh : Object
	{
		public Bounds bounds { get; set; }

		internal override Object CloneAsset() => new Mesh { name = name, bounds = bounds };
	}
}
