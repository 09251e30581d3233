// Stand-in for the game engine's scripting API (UnityEngine): Resources, loading assets (prefabs) that the host registered by path.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Resources
	{
		static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

		/// <summary>Host-facing (not engine API): makes an asset loadable under a path such as "Cars/audi_r8".</summary>
		public static void Register(string path, Object asset) => s_Assets[Normalize(path)] = asset;

		/// <summary>The registered asset, or null when nothing is registered under that path.</summary>
		public static Object Load(string path) => path != null && s_Assets.TryGetValue(Normalize(path), out Object o) && o ? o : null;

		static string Normalize(string path) => path.Replace('\\', '/').Trim('/');

		internal static void ResetStatics() => s_Assets.Clear();
	}
}
