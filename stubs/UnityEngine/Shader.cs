// Stand-in for the game engine's scripting API (UnityEngine): Shader, found by any name, with property ids and global shader values.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Shader : Object
	{
		// Shaders and property ids are built-in data: they survive Host.Reset, so ids kept in static fields stay valid.
		static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
		static readonly Dictionary<string, int> s_Ids = new Dictionary<string, int>();
		static readonly Dictionary<int, object> s_Globals = new Dictionary<int, object>();

		Shader() { }

		/// <summary>A shader of that name (the same object each time), for any name.</summary>
		public static Shader Find(string name)
		{
			name = name ?? "";
			if (!s_Shaders.TryGetValue(name, out Shader s)) s_Shaders[name] = s = new Shader { name = name };
			return s;
		}

		public static int PropertyToID(string name)
		{
			name = name ?? "";
			if (!s_Ids.TryGetValue(name, out int id)) s_Ids[name] = id = s_Ids.Count + 1;
			return id;
		}

		public static void SetGlobalFloat(int nameID, float value) => s_Globals[nameID] = value;
		public static void SetGlobalTexture(string propertyName, Texture value) => s_Globals[PropertyToID(propertyName)] = value;

		internal static void ResetStatics() => s_Globals.Clear();
	}
}
