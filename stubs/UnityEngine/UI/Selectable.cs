// Stand-in for the game engine's scripting API (UnityEngine.UI): Selectable, the base of interactive UI elements.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour
	{
		[SerializeField] internal bool m_Interactable = true;

		public bool interactable { get => m_Interactable; set => m_Interactable = value; }

		public virtual bool IsInteractable() => m_Interactable;
	}
}
