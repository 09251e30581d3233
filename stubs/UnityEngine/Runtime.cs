// Stand-in for the game engine's scripting API (UnityEngine): the engine core behind it (internal) — object registry, life cycle, frame loop, coroutines, destruction, scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Runtime
	{
		internal sealed class Scene { public Action Build; public bool Streamed; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly Dictionary<string, Scene> scenes = new Dictionary<string, Scene>();
		internal static readonly HashSet<string> streamedReady = new HashSet<string>();
		internal static readonly List<Exception> exceptions = new List<Exception>();
		static readonly List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
		static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly List<KeyValuePair<Object, double>> timedDestroy = new List<KeyValuePair<Object, double>>();
		static readonly List<GameObject> deferred = new List<GameObject>();
		static int deferDepth, assetDepth;
		static bool inFrame, endOfFramePhase, loadingLevel;
		static string pendingScene;
		static long serial;

		internal static long NextSerial() => ++serial;

		// ---- objects and components ----

		internal static void RegisterObject(GameObject go)
		{
			go.m_Serial = NextSerial();
			objects.Add(go);
			if (assetDepth > 0) go.m_IsAsset = true;
			else if (deferDepth > 0) { go.m_Pending = true; deferred.Add(go); }
		}

		internal static Component AddComponent(GameObject go, Type type, bool cloning)
		{
			if (Object.IsNull(go) || type == null) return null;
			if (typeof(Transform).IsAssignableFrom(type))
			{
				if (type == typeof(RectTransform) && !(go.m_Transform is RectTransform)) go.ReplaceTransform(new RectTransform());
				return go.m_Transform;
			}
			if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
			{
				Debug.LogError("AddComponent: '" + type.Name + "' is not a component type that can be added.");
				return null;
			}
			if (!cloning)
				foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
					if (rc.m_Type0 != null && go.GetComponent(rc.m_Type0) == null) AddComponent(go, rc.m_Type0, false);
			var c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = go;
			c.m_Serial = NextSerial();
			go.m_Components.Add(c);
			if (c is MonoBehaviour mb) behaviours.Add(mb);
			Serializer.FillDefaults(c, 0);
			if (go.IsLive) Refresh(c);
			return c;
		}

		/// <summary>Brings a component's life cycle in line with its object's state: Awake, OnEnable, OnDisable.</summary>
		internal static void Refresh(Component c)
		{
			if (c.m_Destroyed) return;
			GameObject go = c.m_GameObject;
			if (!go.IsLive || !go.activeInHierarchy)
			{
				Disable(c);
				if (c is MonoBehaviour m && !go.activeInHierarchy) StopCoroutines(m);
				return;
			}
			if (!c.m_Awoken)
			{
				c.m_Awoken = true;
				c.EngineAwake();
				if (c.m_Destroyed || !go.IsLive || !go.activeInHierarchy) return;
			}
			bool want = !(c is Behaviour b) || b.m_Enabled;
			if (want && !c.m_EnabledCalled)
			{
				c.m_EnabledCalled = true;
				if (c is MonoBehaviour mb && !mb.m_Started && !mb.m_StartQueued)
				{
					mb.m_StartQueued = true;
					startQueue.Add(mb);
				}
				c.EngineEnable();
			}
			else if (!want) Disable(c);
		}

		static void Disable(Component c)
		{
			if (!c.m_EnabledCalled) return;
			c.m_EnabledCalled = false;
			c.EngineDisable();
		}

		internal static void RefreshTree(GameObject go)
		{
			if (go == null) return;
			foreach (Component c in go.m_Components.ToArray()) Refresh(c);
			foreach (Transform child in go.m_Transform.m_Children.ToArray()) RefreshTree(child.m_GameObject);
		}

		internal static object Call(MonoBehaviour mb, MethodInfo m)
		{
			if (m == null) return null;
			try { return m.Invoke(mb, null); }
			catch (TargetInvocationException e) { Report(e.InnerException ?? e); }
			return null;
		}

		internal static void Report(Exception e)
		{
			exceptions.Add(e);
			Debug.LogException(e);
		}

		internal static List<Object> FindObjects(Type type, bool firstOnly)
		{
			var list = new List<Object>();
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.IsLive || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) list.Add(go);
				foreach (Component c in go.m_Components)
					if (!c.m_Destroyed && type.IsInstanceOfType(c)) list.Add(c);
				if (firstOnly && list.Count > 0) break;
			}
			return list;
		}

		// ---- deferred wake-up (scene builders, Instantiate) and prefab assets ----

		internal static void BeginDefer() => deferDepth++;

		/// <summary>Wakes the objects created since the outermost BeginDefer, component by component in creation order.</summary>
		internal static void EndDefer()
		{
			if (--deferDepth > 0) return;
			GameObject[] batch = deferred.ToArray();
			deferred.Clear();
			var comps = new List<Component>();
			foreach (GameObject go in batch)
			{
				go.m_Pending = false;
				if (!go.m_Destroyed) comps.AddRange(go.m_Components);
			}
			comps.Sort((a, b) => a.m_Serial.CompareTo(b.m_Serial));
			foreach (Component c in comps) Refresh(c);
		}

		internal static void RunBuilder(Action build)
		{
			BeginDefer();
			try { build?.Invoke(); }
			finally { EndDefer(); }
			if (!inFrame) FlushDestroys();
		}

		internal static GameObject BuildPrefab(Func<GameObject> build)
		{
			assetDepth++;
			try { return build(); }
			finally { assetDepth--; }
		}

		// ---- destruction ----

		internal static void Destroy(Object obj, float t)
		{
			if (Object.IsNull(obj)) return;
			if (t > 0f) timedDestroy.Add(new KeyValuePair<Object, double>(obj, Time.s_Time + t));
			else if (!pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if (Object.IsNull(obj)) return;
			switch (obj)
			{
				case GameObject go: DestroyGameObject(go); break;
				case Transform t: Debug.LogError("Destroying the Transform of '" + t.name + "' is not allowed; destroy the GameObject instead."); break;
				case Component c: DestroyComponent(c); break;
				default: obj.m_Destroyed = true; break;
			}
		}

		static void DestroyGameObject(GameObject root)
		{
			if (root.m_Destroying) return;
			var all = new List<GameObject>();
			CollectTree(root.m_Transform, all);
			foreach (GameObject go in all) go.m_Destroying = true;
			foreach (GameObject go in all)
				foreach (Component c in go.m_Components.ToArray())
					if (!c.m_Destroyed) Disable(c);
			foreach (GameObject go in all)
				foreach (Component c in go.m_Components.ToArray())
					if (c.m_Awoken && !c.m_Destroyed) c.EngineDestroy();
			foreach (GameObject go in all)
			{
				foreach (Component c in go.m_Components)
				{
					if (c is MonoBehaviour mb) StopCoroutines(mb);
					c.m_Destroyed = true;
				}
				go.m_Destroyed = true;
				objects.Remove(go);
			}
			Transform rt = root.m_Transform;
			rt.m_Parent?.m_Children.Remove(rt);
			rt.m_Parent = null;
		}

		static void CollectTree(Transform t, List<GameObject> list)
		{
			list.Add(t.m_GameObject);
			foreach (Transform c in t.m_Children) CollectTree(c, list);
		}

		static void DestroyComponent(Component c)
		{
			Disable(c);
			if (c.m_Awoken && !c.m_Destroyed) c.EngineDestroy();
			if (c is MonoBehaviour mb) StopCoroutines(mb);
			c.m_Destroyed = true;
			c.m_GameObject.m_Components.Remove(c);
		}

		static void FlushDestroys()
		{
			while (pendingDestroy.Count > 0)
			{
				Object[] list = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (Object o in list) DestroyNow(o);
			}
		}

		// ---- scenes ----

		internal static void LoadLevel(string name)
		{
			if (inFrame || loadingLevel) { pendingScene = name; return; }
			DoLoadLevel(name);
			FlushDestroys();
		}

		static void DoLoadLevel(string name)
		{
			if (name == null || !scenes.TryGetValue(name, out Scene scene) || (scene.Streamed && !streamedReady.Contains(name)))
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings, or its AssetBundle has not been loaded.");
				return;
			}
			loadingLevel = true;
			try
			{
				foreach (GameObject go in objects.ToArray())
					if (go.IsLive && go.m_Transform.m_Parent == null && !go.m_DontDestroy) DestroyNow(go);
				Time.s_TimeSinceLevelLoad = 0;
				Application.s_LoadedLevelName = name;
				BeginDefer();
				try { scene.Build?.Invoke(); }
				finally { EndDefer(); }
			}
			finally { loadingLevel = false; }
		}

		internal static bool CanStreamedLevelBeLoaded(string name) =>
			name != null && scenes.TryGetValue(name, out Scene s) && (!s.Streamed || streamedReady.Contains(name));

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			if (Object.IsNull(owner) || !owner.m_GameObject.activeInHierarchy || owner.m_GameObject.m_IsAsset)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + (ReferenceEquals(owner, null) ? "" : owner.name) + "' is inactive!");
				return null;
			}
			var co = new Coroutine { m_Owner = owner, m_Routine = routine };
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		/// <summary>Runs one step of a coroutine and records what it now waits for.</summary>
		static void Advance(Coroutine co)
		{
			if (co.m_Done) return;
			object current;
			try
			{
				if (!co.m_Routine.MoveNext()) { Finish(co); return; }
				current = co.m_Routine.Current;
			}
			catch (Exception e)
			{
				Report(e);
				Finish(co);
				return;
			}
			if (co.m_Done) return;
			co.m_Wait = Coroutine.Wait.Frame;
			co.m_ResumeFrame = Time.s_FrameCount + 1;
			switch (current)
			{
				case WaitForSeconds w:
					co.m_Wait = Coroutine.Wait.Seconds;
					co.m_ResumeTime = Time.s_Time + w.m_Seconds;
					break;
				case WaitForEndOfFrame _:
					co.m_Wait = Coroutine.Wait.EndOfFrame;
					co.m_ResumeFrame = inFrame && !endOfFramePhase ? Time.s_FrameCount : Time.s_FrameCount + 1;
					break;
				case WWW www:
					co.m_Wait = Coroutine.Wait.Www;
					co.m_Www = www;
					break;
				case Coroutine other:
					if (!other.m_Done) { co.m_Wait = Coroutine.Wait.Nested; other.m_Waiters.Add(co); }
					break;
				case IEnumerator nested:
					Coroutine child = StartCoroutine(co.m_Owner, nested);
					if (child != null && !child.m_Done) { co.m_Wait = Coroutine.Wait.Nested; child.m_Waiters.Add(co); }
					break;
			}
		}

		static void Finish(Coroutine co)
		{
			co.m_Done = true;
			foreach (Coroutine w in co.m_Waiters.ToArray())
				if (!w.m_Done && w.m_Wait == Coroutine.Wait.Nested) Advance(w);
			co.m_Waiters.Clear();
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in coroutines)
				if (co.m_Owner == (object)owner) co.m_Done = true;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.m_Done) continue;
				bool ready;
				switch (co.m_Wait)
				{
					case Coroutine.Wait.Frame: ready = !endOfFrame && Time.s_FrameCount >= co.m_ResumeFrame; break;
					case Coroutine.Wait.Seconds: ready = !endOfFrame && Time.s_FrameCount >= co.m_ResumeFrame && Time.s_Time >= co.m_ResumeTime; break;
					case Coroutine.Wait.Www: ready = !endOfFrame && co.m_Www.isDone; break;
					case Coroutine.Wait.EndOfFrame: ready = endOfFrame && Time.s_FrameCount >= co.m_ResumeFrame; break;
					default: ready = false; break;
				}
				if (ready) Advance(co);
			}
		}

		// ---- the frame ----

		internal static void Step(float dt)
		{
			if (inFrame) throw new InvalidOperationException("Host.Step called from inside a frame.");
			inFrame = true;
			try
			{
				Time.Advance(dt);
				Input.BeginFrame();
				RunStarts();
				CallAll(false);
				RunCoroutines(false);
				CallAll(true);
				endOfFramePhase = true;
				RunCoroutines(true);
				EndFrame();
			}
			finally
			{
				inFrame = false;
				endOfFramePhase = false;
			}
		}

		/// <summary>Update (or LateUpdate) of every started, enabled, active behaviour, in creation order; ones added meanwhile wait for the next frame.</summary>
		static void CallAll(bool late)
		{
			// Unity sets no fixed Update order between scripts unless one is configured, while
			// this loop follows creation order, so a test can pass here on an order Unity does not
			// promise.
			int n = behaviours.Count;
			for (int i = 0; i < n; i++)
			{
				MonoBehaviour b = behaviours[i];
				if (b.m_Started && b.m_EnabledCalled && !b.m_Destroyed) Call(b, late ? b.Msg.LateUpdate : b.Msg.Update);
			}
		}

		static void RunStarts()
		{
			while (startQueue.Count > 0)
			{
				MonoBehaviour[] batch = startQueue.ToArray();
				startQueue.Clear();
				foreach (MonoBehaviour mb in batch)
				{
					mb.m_StartQueued = false;
					if (mb.m_Destroyed || mb.m_Started || !mb.m_EnabledCalled) continue;
					mb.m_Started = true;
					mb.EngineStart();
				}
			}
		}

		static void EndFrame()
		{
			// Destroy calls without a delay take effect here, after LateUpdate and after the
			// end-of-frame coroutines have run. Unity instead destroys them before rendering,
			// which is ahead of WaitForEndOfFrame, so in this stub a coroutine resumed at end of
			// frame still finds such an object alive.
			FlushDestroys();
			if (timedDestroy.Count > 0)
			{
				var due = new List<Object>();
				timedDestroy.RemoveAll(p =>
				{
					if (Time.s_Time < p.Value) return false;
					due.Add(p.Key);
					return true;
				});
				foreach (Object o in due) DestroyNow(o);
				FlushDestroys();
			}
			if (pendingScene != null)
			{
				string s = pendingScene;
				pendingScene = null;
				DoLoadLevel(s);
				FlushDestroys();
			}
			behaviours.RemoveAll(b => b.m_Destroyed);
			coroutines.RemoveAll(c => c.m_Done);
		}

		// ---- reset between tests ----

		internal static void Reset()
		{
			// Like quitting: every live object gets OnDisable and OnDestroy before it is dropped.
			foreach (GameObject go in objects.ToArray())
				if (!go.m_Destroyed && go.m_Transform.m_Parent == null) DestroyGameObject(go);
			foreach (GameObject go in objects)
			{
				go.m_Destroyed = true;
				foreach (Component c in go.m_Components) c.m_Destroyed = true;
			}
			foreach (Coroutine co in coroutines) co.m_Done = true;
			objects.Clear(); behaviours.Clear(); coroutines.Clear(); scenes.Clear(); streamedReady.Clear(); exceptions.Clear();
			startQueue.Clear(); pendingDestroy.Clear(); timedDestroy.Clear(); deferred.Clear();
			deferDepth = assetDepth = 0;
			inFrame = endOfFramePhase = loadingLevel = false;
			pendingScene = null;
			Time.ResetStatics(); Input.ResetStatics(); Screen.ResetStatics(); Random.ResetStatics(); Application.ResetStatics();
			Resources.ResetStatics(); Shader.ResetStatics(); RenderSettings.ResetStatics(); LightmapSettings.ResetStatics();
			Gizmos.ResetStatics(); AudioListener.ResetStatics();
			RenderTexture.active = null;
			EventSystems.EventSystem.current = null;
			PlayerPrefs.Reload();
		}
	}
}
