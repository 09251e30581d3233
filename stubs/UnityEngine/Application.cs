// Stand-in for the game engine's scripting API (UnityEngine): Application (platform, data folder, level loading) and RuntimePlatform.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13,
	}

	public sealed class Application
	{
		internal static string s_LoadedLevelName = "";

		/// <summary>Always LinuxPlayer: never Android.</summary>
		public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
		public static bool isEditor => false;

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

		public static void OpenURL(string url) { }
		public static void Quit() { }

		internal static void ResetStatics() => s_LoadedLevelName = "";
	}
}
