// Stand-in for the game engine's scripting API (UnityEngine): small engine enums (texture formats, lightmap mode, audio rolloff).
namespace UnityEngine
{
	public enum TextureFormat { ARGB32 = 5 }

	public enum RenderTextureFormat { ARGB32 = 0, Default = 7 }

	public enum LightmapsMode { NonDirectional = 0 }

	public enum AudioRolloffMode { Logarithmic = 0, Linear = 1 }
}
