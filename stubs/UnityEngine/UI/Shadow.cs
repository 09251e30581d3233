// Stand-in for the game engine's scripting API (UnityEngine.UI): Shadow, a text/graphic effect holder (nothing is drawn).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Shadow : UIBehaviour { }
}
