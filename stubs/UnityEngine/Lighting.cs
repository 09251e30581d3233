// Stand-in for the game engine's scripting API (UnityEngine): lighting holders — LightProbeGroup, LightProbes, LightmapData, LightmapSettings, RenderSettings.
namespace UnityEngine
{
	/// <summary>
	/// Empty in this stub; Unity's LightProbeGroup holds probePositions.
	/// </summary>
	public sealed class LightProbeGroup : Component { }

	public sealed class LightProbes : Object { }

	public sealed class LightmapData
	{
		public Texture2D lightmapFar { get; set; }
	}

	public sealed class LightmapSettings
	{
		public static LightmapData[] lightmaps { get; set; } = new LightmapData[0];
		public static LightmapsMode lightmapsMode { get; set; }
		public static LightProbes lightProbes { get; set; }

		internal static void ResetStatics()
		{
			lightmaps = new LightmapData[0];
			lightmapsMode = LightmapsMode.NonDirectional;
			lightProbes = null;
		}
	}

	public sealed class RenderSettings
	{
		public static bool fog { get; set; }
		public static Color fogColor { get; set; } = Color.gray;

		internal static void ResetStatics()
		{
			fog = false;
			fogColor = Color.gray;
		}
	}
}
