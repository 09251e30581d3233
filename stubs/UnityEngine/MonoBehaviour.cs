// Stand-in for the game engine's scripting API (UnityEngine): MonoBehaviour, the base of game scripts — messages found by name, coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_Started;
		internal bool m_StartQueued;
		Messages m_Messages;

		internal Messages Msg => m_Messages ?? (m_Messages = Messages.For(GetType()));

		internal override void EngineAwake() => Runtime.Call(this, Msg.Awake);
		internal override void EngineEnable() => Runtime.Call(this, Msg.OnEnable);
		internal override void EngineDisable() => Runtime.Call(this, Msg.OnDisable);
		internal override void EngineDestroy() => Runtime.Call(this, Msg.OnDestroy);

		/// <summary>Runs Start; a Start that returns IEnumerator becomes a coroutine.</summary>
		internal void EngineStart()
		{
			if (Runtime.Call(this, Msg.Start) is IEnumerator routine) StartCoroutine(routine);
		}

		/// <summary>Runs the first step now; logs an error and does nothing on an inactive object.</summary>
		public Coroutine StartCoroutine(IEnumerator routine) => Runtime.StartCoroutine(this, routine);

		public void StopAllCoroutines() => Runtime.StopCoroutines(this);
	}

	/// <summary>The script messages a MonoBehaviour type declares (public or private, in the class or its bases).</summary>
	internal sealed class Messages
	{
		static readonly Dictionary<Type, Messages> s_Cache = new Dictionary<Type, Messages>();

		public MethodInfo Awake, Start, Update, LateUpdate, OnEnable, OnDisable, OnDestroy;

		public static Messages For(Type t)
		{
			if (s_Cache.TryGetValue(t, out Messages m)) return m;
			m = new Messages
			{
				Awake = Find(t, "Awake", 0),
				Start = Find(t, "Start", 0),
				Update = Find(t, "Update", 0),
				LateUpdate = Find(t, "LateUpdate", 0),
				OnEnable = Find(t, "OnEnable", 0),
				OnDisable = Find(t, "OnDisable", 0),
				OnDestroy = Find(t, "OnDestroy", 0),
			};
			s_Cache[t] = m;
			return m;
		}

		public static MethodInfo Find(Type t, string name, int parameterCount)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type k = t; k != null && k != typeof(MonoBehaviour); k = k.BaseType)
				foreach (MethodInfo m in k.GetMethods(flags))
					if (m.Name == name && m.GetParameters().Length == parameterCount && !m.IsGenericMethodDefinition) return m;
			return null;
		}
	}
}
