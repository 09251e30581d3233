// Stand-in for the game engine's scripting API (UnityEngine): MeshFilter, which holds the mesh of a renderer.
namespace UnityEngine
{
	public sealed class MeshFilter : Component
	{
		[SerializeField] internal Mesh m_Mesh;

		public Mesh sharedMesh { get => m_Mesh; set => m_Mesh = value; }
	}
}
