// Stand-in for the game engine's scripting API (UnityEngine): Debug, logging to stderr only when the environment variable GAME_LOG is set.
using System;

namespace UnityEngine
{
	public sealed class Debug
	{
		static void Write(string level, object message)
		{
			if (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_LOG"))) Console.Error.WriteLine(level + message);
		}

		public static void Log(object message, Object context = null) => Write("", message);
		public static void LogWarning(object message, Object context = null) => Write("Warning: ", message);
		public static void LogError(object message, Object context = null) => Write("Error: ", message);
		public static void LogException(Exception exception, Object context = null) => Write("Exception: ", exception);
	}
}
