// Stand-in for the game engine's scripting API (UnityEngine): the engine's serialization rules (internal) — which fields are serialized, defaults for new components, and the deep copy behind Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

// The field and type flags for [NonSerialized] and [Serializable] are what the engine's rules read.
#pragma warning disable SYSLIB0050

namespace UnityEngine
{
	internal static class Serializer
	{
		/// <summary>
		/// Nested serializable classes deeper than this are left null, both in defaults and in
		/// Instantiate copies. Unity's own limit is ten levels, so data nested between these two
		/// depths survives in Unity but is dropped in this stub.
		/// </summary>
		const int MaxDepth = 7;
		static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
		static readonly Dictionary<Type, bool> s_Serializable = new Dictionary<Type, bool>();

		/// <summary>Instance fields the engine would serialize: public or [SerializeField], not [NonSerialized], not readonly, of a serializable type.</summary>
		internal static FieldInfo[] Fields(Type type)
		{
			if (s_Fields.TryGetValue(type, out FieldInfo[] result)) return result;
			var list = new List<FieldInfo>();
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type k = type; k != null && k != typeof(Object) && k != typeof(object); k = k.BaseType)
				foreach (FieldInfo f in k.GetFields(flags))
				{
					if (f.IsInitOnly || f.IsNotSerialized || f.IsLiteral) continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
					if (IsSerializable(f.FieldType)) list.Add(f);
				}
			result = list.ToArray();
			s_Fields[type] = result;
			return result;
		}

		static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

		static bool IsSerializable(Type t)
		{
			if (s_Serializable.TryGetValue(t, out bool ok)) return ok;
			s_Serializable[t] = false; // guards against recursion through element types
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t)) ok = true;
			else if (t.IsArray) ok = t.GetArrayRank() == 1 && IsElement(t.GetElementType());
			else if (IsList(t)) ok = IsElement(t.GetGenericArguments()[0]);
			else if (t.IsGenericType || t.IsInterface || t.IsPointer || typeof(Delegate).IsAssignableFrom(t)) ok = false;
			else if (t.Namespace != null && t.Namespace.StartsWith("UnityEngine", StringComparison.Ordinal)) ok = (t.Attributes & TypeAttributes.Serializable) != 0;
			else if (t.Namespace != null && t.Namespace.StartsWith("System", StringComparison.Ordinal)) ok = false;
			else ok = (t.Attributes & TypeAttributes.Serializable) != 0 && !t.IsAbstract;
			s_Serializable[t] = ok;
			return ok;
		}

		static bool IsElement(Type t) => !t.IsArray && !IsList(t) && IsSerializable(t);

		// ---- defaults, as the engine's serializer leaves a freshly added component ----

		/// <summary>Fills null serialized fields: strings become "", arrays and lists empty, serializable classes new instances.</summary>
		internal static void FillDefaults(object target, int depth)
		{
			foreach (FieldInfo f in Fields(target.GetType()))
			{
				if (f.GetValue(target) != null) continue;
				object v = NewDefault(f.FieldType, depth);
				if (v != null) f.SetValue(target, v);
			}
		}

		static object NewDefault(Type t, int depth)
		{
			if (t == typeof(string)) return "";
			if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
			if (IsList(t)) return Activator.CreateInstance(t);
			if (t.IsValueType || typeof(Object).IsAssignableFrom(t) || depth >= MaxDepth) return null;
			object o = NewInstance(t, false);
			if (o != null) FillDefaults(o, depth + 1);
			return o;
		}

		static object NewInstance(Type t, bool allowUninitialized)
		{
			if (t.IsAbstract) return null;
			if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				return Activator.CreateInstance(t, true);
			return allowUninitialized ? RuntimeHelpers.GetUninitializedObject(t) : null;
		}

		// ---- Instantiate ----

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (ReferenceEquals(src, null))
			{
				Object copy = original.CloneAsset();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root;
			Runtime.BeginDefer();
			try
			{
				root = CloneTree(src, null, map, pairs);
				foreach (KeyValuePair<Component, Component> p in pairs) CopyFields(p.Key, p.Value, map, 0);
				root.name = src.name + "(Clone)";
				root.m_Transform.m_LocalPosition = position ?? src.m_Transform.position;
				root.m_Transform.m_LocalRotation = rotation ?? src.m_Transform.rotation;
			}
			finally { Runtime.EndDefer(); }
			return original is GameObject ? root : (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			var dst = new GameObject(src.name) { tag = src.tag, layer = src.layer };
			dst.m_ActiveSelf = src.m_ActiveSelf;
			if (src.m_Transform is RectTransform) dst.ReplaceTransform(new RectTransform());
			map[src] = dst;
			map[src.m_Transform] = dst.m_Transform;
			if (parent != null)
			{
				dst.m_Transform.m_Parent = parent;
				parent.m_Children.Add(dst.m_Transform);
			}
			pairs.Add(new KeyValuePair<Component, Component>(src.m_Transform, dst.m_Transform));
			foreach (Component c in src.m_Components.ToArray())
			{
				if (c is Transform || c.m_Destroyed) continue;
				Component copy = Runtime.AddComponent(dst, c.GetType(), true);
				map[c] = copy;
				pairs.Add(new KeyValuePair<Component, Component>(c, copy));
			}
			foreach (Transform child in src.m_Transform.m_Children.ToArray()) CloneTree(child.m_GameObject, dst.m_Transform, map, pairs);
			return dst;
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map, int depth)
		{
			foreach (FieldInfo f in Fields(from.GetType()))
				f.SetValue(to, CopyValue(f.GetValue(from), f.FieldType, map, depth));
		}

		/// <summary>Copies one serialized value: references into the copied tree are re-pointed, containers and plain objects deep-copied.</summary>
		static object CopyValue(object value, Type declared, Dictionary<object, object> map, int depth)
		{
			if (typeof(Object).IsAssignableFrom(declared))
			{
				var o = value as Object;
				if (Object.IsNull(o)) return null;
				return map.TryGetValue(o, out object mapped) ? mapped : o;
			}
			if (value == null) return NewDefault(declared, depth);
			Type t = value.GetType();
			if (t.IsValueType || value is string) return value;
			if (value is Array array)
			{
				Type elem = declared.IsArray ? declared.GetElementType() : t.GetElementType();
				Array copy = Array.CreateInstance(elem, array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), elem, map, depth), i);
				return copy;
			}
			if (IsList(t))
			{
				Type elem = t.GetGenericArguments()[0];
				var copy = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)value) copy.Add(CopyValue(item, elem, map, depth));
				return copy;
			}
			if (value is UnityEventBase ev) return ev.CloneWithListeners();
			if (depth >= MaxDepth) return null;
			object plain = NewInstance(t, true);
			CopyFields(value, plain, map, depth + 1);
			return plain;
		}
	}
}
