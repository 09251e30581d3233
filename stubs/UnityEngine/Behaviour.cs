// Stand-in for the game engine's scripting API (UnityEngine): Behaviour, a component that can be enabled and disabled.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		[SerializeField] internal bool m_Enabled = true;

		/// <summary>Changing it calls OnEnable/OnDisable when the object is active.</summary>
		public bool enabled
		{
			get => m_Enabled;
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				Runtime.Refresh(this);
			}
		}

		public bool isActiveAndEnabled => m_EnabledCalled;
	}
}
