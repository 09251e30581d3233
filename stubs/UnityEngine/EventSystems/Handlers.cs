// Stand-in for the game engine's scripting API (UnityEngine.EventSystems): the pointer click handler interface.
namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
}
