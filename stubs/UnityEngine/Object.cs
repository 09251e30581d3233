// Stand-in for the game engine's scripting API (UnityEngine): Object, the base of everything the engine owns — null semantics for destroyed objects, Instantiate, Destroy, Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextId;
		internal int m_InstanceID = System.Threading.Interlocked.Increment(ref s_NextId);
		internal bool m_Destroyed;
		string m_Name = "";

		public string name
		{
			get => GetName();
			set => SetName(value);
		}

		internal virtual string GetName() => m_Name;
		internal virtual void SetName(string value) => m_Name = value ?? "";

		/// <summary>A shallow copy for plain assets (materials and the like override this).</summary>
		internal virtual Object CloneAsset()
		{
			var copy = (Object)MemberwiseClone();
			copy.m_InstanceID = System.Threading.Interlocked.Increment(ref s_NextId);
			copy.m_Destroyed = false;
			return copy;
		}

		/// <summary>C# null and destroyed objects both count as null.</summary>
		internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_Destroyed;

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);

		public override bool Equals(object other) => other is Object o ? this == o : other == null && m_Destroyed;
		public override int GetHashCode() => m_InstanceID;
		public override string ToString() => name + " (" + GetType().FullName + ")";

		public static T Instantiate<T>(T original) where T : Object => (T)Serializer.Instantiate(original, null, null);

		/// <summary>Destroys at the end of the current frame, or t seconds of game time later.</summary>
		public static void Destroy(Object obj, float t = 0f) => Runtime.Destroy(obj, t);
		public static void DestroyObject(Object obj, float t = 0f) => Runtime.Destroy(obj, t);

		/// <summary>Keeps the root of the target's hierarchy (and so all its children) across LoadLevel.</summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (ReferenceEquals(go, null) && target is Component c) go = c.gameObject;
			if (!IsNull(go)) go.transform.root.gameObject.m_DontDestroy = true;
		}

		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

		public static Object FindObjectOfType(Type type)
		{
			var found = Runtime.FindObjects(type, true);
			return found.Count > 0 ? found[0] : null;
		}
	}
}
