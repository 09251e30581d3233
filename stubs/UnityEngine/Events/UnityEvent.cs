// Stand-in for the game engine's scripting API (UnityEngine.Events): UnityEvent, UnityEvent<T0> and the UnityAction delegates.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable]
	public abstract class UnityEventBase
	{
		internal List<Delegate> m_Calls = new List<Delegate>();

		/// <summary>A new event of the same type with the same listeners (what Instantiate gives the copy).</summary>
		internal UnityEventBase CloneWithListeners()
		{
			var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
			copy.m_Calls = new List<Delegate>(m_Calls);
			return copy;
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) => m_Calls.Add(call);

		public void Invoke()
		{
			foreach (Delegate d in m_Calls.ToArray()) ((UnityAction)d)();
		}
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) => m_Calls.Add(call);

		public void Invoke(T0 arg0)
		{
			foreach (Delegate d in m_Calls.ToArray()) ((UnityAction<T0>)d)(arg0);
		}
	}
}
