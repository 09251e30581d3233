// Stand-in for the game engine's scripting API (UnityEngine): AssetBundle, a downloaded bundle (here: its name and bytes).
namespace UnityEngine
{
	public sealed class AssetBundle : Object
	{
		internal readonly byte[] m_Bytes;

		internal AssetBundle(byte[] bytes) { m_Bytes = bytes; }
	}
}
