// Stand-in for the game engine's scripting API (UnityEngine.UI): the horizontal layout group, plain holders (no layout is computed).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class HorizontalOrVerticalLayoutGroup : UIBehaviour { }

	public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
}
