// Stand-in for the game engine's scripting API (UnityEngine): AudioSource (plays nothing, but keeps isPlaying honest) and AudioListener.
using System;

namespace UnityEngine
{
	public sealed class AudioSource : Behaviour
	{
		[SerializeField] internal AudioClip m_Clip;
		[SerializeField] internal float m_Volume = 1f;
		[SerializeField] internal float m_Pitch = 1f;
		[SerializeField] internal bool m_Loop;
		[SerializeField] internal bool m_PlayOnAwake = true;
		[SerializeField] internal AudioRolloffMode m_RolloffMode;
		bool m_Playing;
		double m_StartedAt;

		public AudioClip clip { get => m_Clip; set => m_Clip = value; }
		public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
		public float pitch { get => m_Pitch; set => m_Pitch = value; }
		public bool loop { get => m_Loop; set => m_Loop = value; }
		public AudioRolloffMode rolloffMode { get => m_RolloffMode; set => m_RolloffMode = value; }

		/// <summary>True after Play until Stop, or until a non-looping clip with a length has run out (unscaled time × pitch).</summary>
		public bool isPlaying
		{
			get
			{
				if (m_Playing && !m_Loop && m_Clip != null && m_Clip.length > 0f && (Time.s_Unscaled - m_StartedAt) * Math.Abs(m_Pitch) >= m_Clip.length)
					m_Playing = false;
				return m_Playing;
			}
		}

		public void Play()
		{
			m_Playing = true;
			m_StartedAt = Time.s_Unscaled;
		}

		public void Stop()
		{
			m_Playing = false;
		}

		internal override void EngineEnable()
		{
			if (m_PlayOnAwake && m_Clip != null) Play();
		}

		internal override void EngineDisable() => Stop();
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;

		internal static void ResetStatics() => volume = 1f;
	}
}
