// Stand-in for the game engine's scripting API (UnityEngine): ParticleSystem, which tracks whether it plays, drawing nothing.
namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		[SerializeField] internal bool m_PlayOnAwake = true;
		bool m_Playing;

		/// <summary>When set (the default), the system plays whenever its object becomes active.</summary>
		public bool playOnAwake { get => m_PlayOnAwake; set => m_PlayOnAwake = value; }

		/// <summary>True after Play until Stop (the system loops).</summary>
		public bool isPlaying => m_Playing;

		public void Play(bool withChildren = true)
		{
			foreach (ParticleSystem ps in Family(withChildren)) ps.m_Playing = true;
		}

		public void Stop(bool withChildren = true)
		{
			foreach (ParticleSystem ps in Family(withChildren)) ps.m_Playing = false;
		}

		ParticleSystem[] Family(bool withChildren) => withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };

		internal override void EngineEnable()
		{
			if (m_PlayOnAwake) Play(false);
		}

		internal override void EngineDisable() => m_Playing = false;
	}
}
