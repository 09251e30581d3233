// Stand-in for the game engine's scripting API (UnityEngine): ParticleSystem, which tracks whether it plays, drawing nothing.
namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		[SerializeField] internal bool m_PlayOnAwake = true;
		[SerializeField] internal bool m_Loop = true;
		[SerializeField] internal float m_Duration = 5f;
		bool m_Playing;
		double m_StartedAt;

		/// <summary>When set (the default), the system plays whenever its object becomes active.</summary>
		public bool playOnAwake { get => m_PlayOnAwake; set => m_PlayOnAwake = value; }

		/// <summary>True after Play until Stop; a non-looping system stops by itself after its duration of game time.</summary>
		public bool isPlaying
		{
			get
			{
				if (m_Playing && !m_Loop && Time.s_Time - m_StartedAt >= m_Duration) m_Playing = false;
				return m_Playing;
			}
		}

		public void Play(bool withChildren = true)
		{
			foreach (ParticleSystem ps in Family(withChildren))
			{
				ps.m_Playing = true;
				ps.m_StartedAt = Time.s_Time;
			}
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
