// Stand-in for the game engine's scripting API (UnityEngine): GameObject, a named, tagged, activatable holder of components with a Transform.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_ActiveSelf = true;
		internal bool m_IsAsset;        // part of a prefab built by Host.Prefab: never wakes, never found
		internal bool m_Pending;        // created inside a scene builder or Instantiate that has not finished yet
		internal bool m_DontDestroy;
		internal bool m_Destroying;
		internal long m_Serial;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			Runtime.RegisterObject(this);
			var t = new Transform();
			t.m_GameObject = this;
			t.m_Serial = Runtime.NextSerial();
			m_Components.Add(t);
			m_Transform = t;
		}

		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public Transform transform => m_Transform;
		public bool activeSelf => m_ActiveSelf;
		public bool activeInHierarchy => m_ActiveSelf && (m_Transform.m_Parent == null || m_Transform.m_Parent.m_GameObject.activeInHierarchy);

		/// <summary>Takes part in the running game: not a prefab asset, not waiting for its builder, not (being) destroyed.</summary>
		internal bool IsLive => !m_IsAsset && !m_Pending && !m_Destroyed && !m_Destroying;

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			m_ActiveSelf = value;
			Runtime.RefreshTree(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type componentType) => Runtime.AddComponent(this, componentType, false);

		public T GetComponent<T>()
		{
			foreach (Component c in m_Components)
				if (!c.m_Destroyed && c is T t) return t;
			return default;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
				if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			foreach (Component c in m_Components)
				if (!c.m_Destroyed && c is T t) list.Add(t);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			Collect(m_Transform, includeInactive, list, true);
			return list.Count > 0 ? list[0] : default;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			Collect(m_Transform, includeInactive, list, false);
			return list.ToArray();
		}

		static bool Collect<T>(Transform t, bool includeInactive, List<T> list, bool firstOnly)
		{
			if (includeInactive || t.m_GameObject.activeInHierarchy)
			{
				foreach (Component c in t.m_GameObject.m_Components)
				{
					if (c.m_Destroyed || !(c is T item)) continue;
					list.Add(item);
					if (firstOnly) return true;
				}
			}
			foreach (Transform child in t.m_Children)
				if (Collect(child, includeInactive, list, firstOnly)) return true;
			return false;
		}

		/// <summary>An active object of that name; "a/b" finds child b of active object a, "/a" only a root.</summary>
		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			bool rootOnly = name[0] == '/';
			string path = rootOnly ? name.Substring(1) : name;
			int slash = path.IndexOf('/');
			string first = slash < 0 ? path : path.Substring(0, slash);
			foreach (GameObject go in Runtime.objects.ToArray())
			{
				if (!go.IsLive || !go.activeInHierarchy || go.name != first) continue;
				if (rootOnly && go.m_Transform.m_Parent != null) continue;
				if (slash < 0) return go;
				Transform t = go.m_Transform.Find(path.Substring(slash + 1));
				if (t != null && t.m_GameObject.activeInHierarchy) return t.m_GameObject;
			}
			return null;
		}

		/// <summary>Swaps the plain Transform for a RectTransform, keeping pose, parent and children.</summary>
		internal void ReplaceTransform(RectTransform rt)
		{
			Transform old = m_Transform;
			rt.m_GameObject = this;
			rt.m_Serial = old.m_Serial;
			rt.m_LocalPosition = old.m_LocalPosition;
			rt.m_LocalRotation = old.m_LocalRotation;
			rt.m_LocalScale = old.m_LocalScale;
			rt.m_Parent = old.m_Parent;
			if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rt;
			rt.m_Children.AddRange(old.m_Children);
			foreach (Transform c in rt.m_Children) c.m_Parent = rt;
			old.m_Children.Clear();
			old.m_Parent = null;
			old.m_Destroyed = true;
			m_Components[m_Components.IndexOf(old)] = rt;
			m_Transform = rt;
		}
	}
}
