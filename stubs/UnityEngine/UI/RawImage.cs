// Stand-in for the game engine's scripting API (UnityEngine.UI): RawImage, a graphic showing a texture.
namespace UnityEngine.UI
{
	public class RawImage : MaskableGraphic
	{
		[SerializeField] internal Texture m_Texture;

		public Texture texture { get => m_Texture; set => m_Texture = value; }
	}
}
