// Stand-in for the game engine's scripting API (UnityEngine): Collider and MeshCollider, plain holders (there is no physics here).
namespace UnityEngine
{
	public class Collider : Component
	{
		[SerializeField] internal bool m_Enabled = true;
		[SerializeField] internal bool m_IsTrigger;

		public bool enabled { get => m_Enabled; set => m_Enabled = value; }
		public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; }
	}

	public class MeshCollider : Collider
	{
		[SerializeField] internal Mesh m_Mesh;

		public Mesh sharedMesh { get => m_Mesh; set => m_Mesh = value; }
	}
}
