// Stand-in for the game engine's scripting API (UnityEngine): Rigidbody2D, a plain holder (there is no physics here).
namespace UnityEngine
{
	public sealed class Rigidbody2D : Component
	{
		[SerializeField] internal bool m_IsKinematic;

		public Vector2 velocity { get; set; }
		public float angularVelocity { get; set; }
		public bool isKinematic { get => m_IsKinematic; set => m_IsKinematic = value; }
	}
}
