// Stand-in for the game engine's scripting API (UnityEngine): Application (platform, data folder, level loading) and RuntimePlatform.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		Android = 11, LinuxPlayer = 13,
	}

	public sealed class Application
	{
		internal static string s_LoadedLevelName = "";

		/// <summary>Always LinuxPlayer: never Android.</summary>
		public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;

		/// <summary>The environment variable GAME_DATA_PATH, else "game-data" in the system temp folder.</summary>
		public static string persistentDataPath
		{
			get
			{
				string p = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
				return string.IsNullOrEmpty(p) ? Path.Combine(Path.GetTempPath(), "game-data") : p;
			}
		}

		public static string loadedLevelName => s_LoadedLevelName;

		/// <summary>Unloads everything not kept by DontDestroyOnLoad and builds the named scene; inside a frame this happens at the frame's end.</summary>
		public static void LoadLevel(string name) => Runtime.LoadLevel(name);

		public static bool CanStreamedLevelBeLoaded(string levelName) => Runtime.CanStreamedLevelBeLoaded(levelName);

		internal static void ResetStatics() => s_LoadedLevelName = "";
	}
}
