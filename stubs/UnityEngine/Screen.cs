// Stand-in for the game engine's scripting API (UnityEngine): Screen, whose size (default 1280x720) the host may set.
namespace UnityEngine
{
	public sealed class Screen
	{
		/// <summary>Settable by the host; the engine's own is read-only.</summary>
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;

		internal static void ResetStatics()
		{
			width = 1280;
			height = 720;
		}
	}
}
