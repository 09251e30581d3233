// Stand-in for the game engine's scripting API (UnityEngine): small engine enums (texture formats, lightmap mode, audio rolloff).
namespace UnityEngine
{
	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, Default = 7 }

	public enum LightmapsMode { NonDirectional = 0, CombinedDirectional = 1, SeparateDirectional = 2 }

	public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }
}
