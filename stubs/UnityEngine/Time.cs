// Stand-in for the game engine's scripting API (UnityEngine): Time, the game clock the host advances frame by frame.
namespace UnityEngine
{
	public sealed class Time
	{
		internal static double s_Time, s_TimeSinceLevelLoad, s_Unscaled;
		internal static float s_DeltaTime, s_TimeScale = 1f, s_FixedDeltaTime = 0.02f;
		internal static int s_FrameCount;

		public static float time => (float)s_Time;
		public static float deltaTime => s_DeltaTime;
		public static float timeSinceLevelLoad => (float)s_TimeSinceLevelLoad;
		public static float timeScale { get => s_TimeScale; set => s_TimeScale = value < 0f ? 0f : value; }
		public static float fixedDeltaTime { get => s_FixedDeltaTime; set => s_FixedDeltaTime = value; }

		internal static void Advance(float dt)
		{
			// deltaTime here is dt times timeScale with no cap, unlike Unity, which limits each
			// frame's deltaTime to Time.maximumDeltaTime.
			s_DeltaTime = dt * s_TimeScale;
			s_Time += s_DeltaTime;
			s_TimeSinceLevelLoad += s_DeltaTime;
			s_Unscaled += dt;
			s_FrameCount++;
		}

		internal static void ResetStatics()
		{
			s_Time = s_TimeSinceLevelLoad = s_Unscaled = 0;
			s_DeltaTime = 0f;
			s_TimeScale = 1f;
			s_FixedDeltaTime = 0.02f;
			s_FrameCount = 0;
		}
	}
}
