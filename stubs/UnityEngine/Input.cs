// Stand-in for the game engine's scripting API (UnityEngine): Input (keys, mouse, touches, as set by the host) and the Touch record.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Holds only position and deltaPosition; Unity's Touch also carries fingerId, phase, tapCount
	/// and time.
	/// </summary>
	public struct Touch
	{
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
	}

	public sealed class Input
	{
		static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>(), s_Prev = new HashSet<KeyCode>(), s_Up = new HashSet<KeyCode>();
		static readonly bool[] s_Mouse = new bool[3], s_PrevMouse = new bool[3], s_MouseDown = new bool[3], s_MouseUp = new bool[3];
		static Vector3 s_MousePosition;
		static Touch[] s_Touches = new Touch[0];

		/// <summary>
		/// Unity also has GetKeyDown; this stub offers only GetKey and GetKeyUp, so a key press
		/// shows no down edge.
		/// </summary>
		public static bool GetKey(KeyCode key) => s_Keys.Contains(key);
		public static bool GetKeyUp(KeyCode key) => s_Up.Contains(key);

		public static bool GetMouseButton(int button) => button >= 0 && button < 3 && s_Mouse[button];
		public static bool GetMouseButtonDown(int button) => button >= 0 && button < 3 && s_MouseDown[button];
		public static bool GetMouseButtonUp(int button) => button >= 0 && button < 3 && s_MouseUp[button];
		public static Vector3 mousePosition => s_MousePosition;

		public static int touchCount => s_Touches.Length;
		public static Touch GetTouch(int index) => s_Touches[index];

		internal static void SetKey(KeyCode key, bool down)
		{
			if (down) s_Keys.Add(key);
			else s_Keys.Remove(key);
		}

		internal static void SetMouse(Vector3 position, int button, bool down)
		{
			s_MousePosition = position;
			if (button >= 0 && button < 3) s_Mouse[button] = down;
		}

		internal static void SetTouches(Touch[] touches) => s_Touches = touches == null ? new Touch[0] : (Touch[])touches.Clone();

		/// <summary>Computes the down/up edges against the previous frame.</summary>
		internal static void BeginFrame()
		{
			s_Up.Clear();
			foreach (KeyCode k in s_Prev) if (!s_Keys.Contains(k)) s_Up.Add(k);
			s_Prev.Clear();
			s_Prev.UnionWith(s_Keys);
			for (int i = 0; i < 3; i++)
			{
				s_MouseDown[i] = s_Mouse[i] && !s_PrevMouse[i];
				s_MouseUp[i] = !s_Mouse[i] && s_PrevMouse[i];
				s_PrevMouse[i] = s_Mouse[i];
			}
		}

		internal static void ResetStatics()
		{
			s_Keys.Clear(); s_Prev.Clear(); s_Up.Clear();
			for (int i = 0; i < 3; i++) s_Mouse[i] = s_PrevMouse[i] = s_MouseDown[i] = s_MouseUp[i] = false;
			s_MousePosition = Vector3.zero;
			s_Touches = new Touch[0];
		}
	}
}
