// Stand-in for the game engine's scripting API (UnityEngine): KeyCode, the keyboard key names (with the engine's numbers).
namespace UnityEngine
{
	public enum KeyCode
	{
		Space = 32,
		A = 97, D = 100, S = 115, W = 119,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
	}
}
