// Stand-in for the game engine's scripting API (UnityEngine): Host — NOT engine API; the controls a test or launcher uses to drive the stand-in (reset, frames, scenes, prefabs, input).
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public static class Host
	{
		/// <summary>Exceptions thrown by scripts from engine callbacks (messages, coroutines, Invoke, clicks); the engine logs them and goes on.</summary>
		public static List<Exception> Exceptions => Runtime.exceptions;

		/// <summary>Destroys every object (their OnDisable and OnDestroy run), drops scenes, prefabs and resources, resets time, input, screen and the other statics, and reloads PlayerPrefs from disk.</summary>
		public static void Reset() => Runtime.Reset();

		/// <summary>One frame of dt seconds: time, input edges, Start, Update, coroutines, LateUpdate, end-of-frame coroutines, destroys, scene load.</summary>
		public static void Step(float dt = 1f / 60f) => Runtime.Step(dt);

		/// <summary>Steps frames of dt until the given seconds have passed.</summary>
		public static void Run(float seconds, float dt = 1f / 60f)
		{
			int frames = (int)Math.Ceiling(seconds / dt - 1e-4);
			for (int i = 0; i < frames; i++) Runtime.Step(dt);
		}

		/// <summary>Makes a scene loadable by Application.LoadLevel(name); a streamed one only after its bundle was downloaded and read.</summary>
		public static void RegisterScene(string name, Action build, bool streamed = false) =>
			Runtime.scenes[name] = new Runtime.Scene { Build = build, Streamed = streamed };

		/// <summary>Runs a builder as a scene loads (without unloading anything): Awake/OnEnable of the objects it creates run after it returns, in creation order.</summary>
		public static void LoadScene(Action build) => Runtime.RunBuilder(build);

		/// <summary>Objects created inside are dormant assets (never woken, never found); returns the root to use as a prefab.</summary>
		public static GameObject Prefab(Func<GameObject> build) => Runtime.BuildPrefab(build);

		public static void SetKey(KeyCode key, bool down) => Input.SetKey(key, down);

		/// <summary>Moves the mouse (screen pixels) and sets the left button.</summary>
		public static void SetMouse(Vector3 position, bool left) => Input.SetMouse(position, 0, left);

		/// <summary>The touches Input reports from the next frame on, exactly as given, until changed.</summary>
		public static void SetTouches(params Touch[] touches) => Input.SetTouches(touches);

		/// <summary>Clicks an object as the event system would: the first object from it up through its parents with an
		/// active IPointerClickHandler gets OnPointerClick (a Button invokes onClick when interactable). Returns whether one was found.</summary>
		public static bool Click(GameObject target)
		{
			for (Transform t = Object.IsNull(target) ? null : target.transform; t != null; t = t.parent)
			{
				var handlers = new List<IPointerClickHandler>();
				foreach (IPointerClickHandler h in t.gameObject.GetComponents<IPointerClickHandler>())
					if (h is Behaviour b ? b.isActiveAndEnabled : t.gameObject.activeInHierarchy) handlers.Add(h);
				if (handlers.Count == 0) continue;
				var data = new PointerEventData(EventSystem.current)
				{
					position = Input.mousePosition,
					pressPosition = Input.mousePosition,
					clickCount = 1,
					pointerPress = t.gameObject,
				};
				foreach (IPointerClickHandler h in handlers)
				{
					try { h.OnPointerClick(data); }
					catch (Exception e) { Runtime.Report(e); }
				}
				return true;
			}
			return false;
		}

		/// <summary>Blocks until every WWW request in flight has finished (real time); false on timeout.</summary>
		public static bool WaitForDownloads(float timeoutSeconds = 10f) => WWW.WaitAll(timeoutSeconds);
	}
}
