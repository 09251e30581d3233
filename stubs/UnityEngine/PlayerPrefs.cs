// Stand-in for the game engine's scripting API (UnityEngine): PlayerPrefs, kept in PlayerPrefs.json under Application.persistentDataPath and written on every change.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public sealed class PlayerPrefs
	{
		static readonly string[] s_Kinds = { "int", "float", "string" };
		static Dictionary<string, object> s_Values;
		static string s_Path;

		/// <summary>The values of the current data folder, read again when the folder changes (and after Host.Reset).</summary>
		static Dictionary<string, object> Values
		{
			get
			{
				string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
				if (s_Values != null && path == s_Path) return s_Values;
				s_Path = path;
				s_Values = new Dictionary<string, object>();
				if (File.Exists(path))
				{
					try
					{
						// {"int": {key: n}, "float": {key: x}, "string": {key: "s"}}
						using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path));
						foreach (JsonProperty kind in doc.RootElement.EnumerateObject())
							foreach (JsonProperty p in kind.Value.EnumerateObject())
								s_Values[p.Name] = kind.Name == "int" ? p.Value.GetInt32() : kind.Name == "float" ? p.Value.GetSingle() : (object)p.Value.GetString();
					}
					catch (JsonException e) { Debug.LogWarning("PlayerPrefs file unreadable, starting empty: " + e.Message); }
				}
				return s_Values;
			}
		}

		internal static void Reload() => s_Values = null;

		static void Write()
		{
			Dictionary<string, object> values = Values;
			Directory.CreateDirectory(Path.GetDirectoryName(s_Path));
			using var stream = new MemoryStream();
			using (var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true }))
			{
				w.WriteStartObject();
				foreach (string kind in s_Kinds)
				{
					w.WriteStartObject(kind);
					foreach (KeyValuePair<string, object> p in values)
						if (p.Value is int i && kind == "int") w.WriteNumber(p.Key, i);
						else if (p.Value is float f && kind == "float") w.WriteNumber(p.Key, f);
						else if (p.Value is string s && kind == "string") w.WriteString(p.Key, s);
					w.WriteEndObject();
				}
				w.WriteEndObject();
			}
			File.WriteAllBytes(s_Path, stream.ToArray());
		}

		static void Set(string key, object value)
		{
			Values[key] = value;
			// The file is rewritten on every Set and on each DeleteKey that removes something,
			// whereas Unity keeps changes in memory until PlayerPrefs.Save or quit; this stub has
			// neither Save nor DeleteAll.
			Write();
		}

		public static void SetInt(string key, int value) => Set(key, value);
		public static void SetFloat(string key, float value) => Set(key, value);
		public static void SetString(string key, string value) => Set(key, value ?? "");
		public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0f) => Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
		public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		public static bool HasKey(string key) => Values.ContainsKey(key);

		public static void DeleteKey(string key)
		{
			if (Values.Remove(key)) Write();
		}
	}
}
