// Stand-in for the game engine's scripting API (UnityEngine): SystemInfo, with a device id kept in the data folder (same folder, same device).
using System;
using System.IO;

namespace UnityEngine
{
	public sealed class SystemInfo
	{
		static string s_Id, s_IdPath;

		/// <summary>A GUID made once and kept in "device-id" under Application.persistentDataPath.</summary>
		public static string deviceUniqueIdentifier
		{
			get
			{
				string path = Path.Combine(Application.persistentDataPath, "device-id");
				if (s_Id != null && path == s_IdPath && File.Exists(path)) return s_Id;
				string id = File.Exists(path) ? File.ReadAllText(path).Trim() : "";
				if (id.Length == 0)
				{
					id = Guid.NewGuid().ToString("N");
					Directory.CreateDirectory(Path.GetDirectoryName(path));
					File.WriteAllText(path, id);
				}
				s_Id = id;
				s_IdPath = path;
				return id;
			}
		}
	}
}
