// Stand-in for the game engine's scripting API (UnityEngine.UI): Image, a sprite graphic with a fill amount kept in 0..1.
namespace UnityEngine.UI
{
	public class Image : MaskableGraphic
	{
		[SerializeField] internal float m_FillAmount = 1f;

		/// <summary>Clamped to 0..1.</summary>
		public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
	}
}
