// Stand-in for the game engine's scripting API (UnityEngine.UI): Image, a sprite graphic with a fill amount kept in 0..1.
namespace UnityEngine.UI
{
	public class Image : MaskableGraphic
	{
		public enum Type { Simple = 0, Sliced = 1, Tiled = 2, Filled = 3 }

		[SerializeField] internal Sprite m_Sprite;
		[SerializeField] internal Type m_Type;
		[SerializeField] internal bool m_PreserveAspect;
		[SerializeField] internal float m_FillAmount = 1f;

		public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
		public Type type { get => m_Type; set => m_Type = value; }
		public bool preserveAspect { get => m_PreserveAspect; set => m_PreserveAspect = value; }

		/// <summary>Clamped to 0..1.</summary>
		public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
		public override Texture mainTexture => m_Sprite != null ? m_Sprite.texture : null;
	}
}
