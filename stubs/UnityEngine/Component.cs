// Stand-in for the game engine's scripting API (UnityEngine): Component, anything attached to a GameObject, with the old shortcut properties.
namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_GameObject;
		internal long m_Serial;
		internal bool m_Awoken;         // Awake has run
		internal bool m_EnabledCalled;  // OnEnable has run and OnDisable has not run since

		public GameObject gameObject => m_GameObject;
		public Transform transform => ReferenceEquals(m_GameObject, null) ? null : m_GameObject.m_Transform;

		internal override string GetName() => ReferenceEquals(m_GameObject, null) ? base.GetName() : m_GameObject.name;
		internal override void SetName(string value) { if (ReferenceEquals(m_GameObject, null)) base.SetName(value); else m_GameObject.name = value; }

		public T GetComponent<T>() => m_GameObject.GetComponent<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentsInChildren<T>(includeInactive);

		public Renderer renderer => GetComponent<Renderer>();
		public Camera camera => GetComponent<Camera>();

		// Life-cycle hooks the engine core calls; MonoBehaviour turns them into the script messages.
		internal virtual void EngineAwake() { }
		internal virtual void EngineEnable() { }
		internal virtual void EngineDisable() { }
		internal virtual void EngineDestroy() { }
	}
}
