// Stand-in for the game engine's scripting API (UnityEngine): MeshFilter, which holds the mesh of a renderer.
namespace UnityEngine
{
	public sealed class MeshFilter : Component
	{
		[SerializeField] internal Mesh m_Mesh;
		bool m_Instanced;

		public Mesh sharedMesh { get => m_Mesh; set { m_Mesh = value; m_Instanced = false; } }

		/// <summary>On first use, replaces the shared mesh with a copy of its own (like the engine).</summary>
		public Mesh mesh
		{
			get
			{
				if (!m_Instanced)
				{
					m_Mesh = m_Mesh == null ? new Mesh() : (Mesh)m_Mesh.CloneAsset();
					m_Instanced = true;
				}
				return m_Mesh;
			}
			set { m_Mesh = value; m_Instanced = true; }
		}
	}
}
