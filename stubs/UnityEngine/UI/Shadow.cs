// Stand-in for the game engine's scripting API (UnityEngine.UI): Shadow, a text/graphic effect holder (nothing is drawn).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Shadow : UIBehaviour
	{
		[SerializeField] internal Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);
		[SerializeField] internal Vector2 m_EffectDistance = new Vector2(1f, -1f);

		public Color effectColor { get => m_EffectColor; set => m_EffectColor = value; }
		public Vector2 effectDistance { get => m_EffectDistance; set => m_EffectDistance = value; }
	}
}
