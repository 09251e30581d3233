// Stand-in for the game engine's scripting API (UnityEngine): Gizmos, editor drawing (nothing is drawn).
namespace UnityEngine
{
	public sealed class Gizmos
	{
		public static Color color { get; set; } = Color.white;
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

		public static void DrawWireCube(Vector3 center, Vector3 size) { }

		internal static void ResetStatics()
		{
			color = Color.white;
			matrix = Matrix4x4.identity;
		}
	}
}
