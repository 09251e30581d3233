// Stand-in for the game engine's scripting API (UnityEngine.UI): the horizontal layout group, plain holders (no layout is computed).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class HorizontalOrVerticalLayoutGroup : UIBehaviour
	{
		[SerializeField] internal float m_Spacing;

		public float spacing { get => m_Spacing; set => m_Spacing = value; }
	}

	public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
}
