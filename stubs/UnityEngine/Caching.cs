// Stand-in for the game engine's scripting API (UnityEngine): Caching, the on-disk bundle cache (folder "AssetBundleCache" under Application.persistentDataPath).
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public sealed class Caching
	{
		static string Folder => Path.Combine(Application.persistentDataPath, "AssetBundleCache");

		static string FileFor(string url, int version)
		{
			byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(url + "\n" + version));
			return Path.Combine(Folder, Convert.ToHexString(hash).ToLowerInvariant());
		}

		/// <summary>True once this url and version was downloaded, also after a restart with the same data folder.</summary>
		public static bool IsVersionCached(string url, int version) => url != null && File.Exists(FileFor(url, version));

		internal static byte[] Read(string url, int version)
		{
			string file = FileFor(url, version);
			return File.Exists(file) ? File.ReadAllBytes(file) : null;
		}

		internal static void Store(string url, int version, byte[] data)
		{
			string file = FileFor(url, version);
			Directory.CreateDirectory(Folder);
			string temp = file + "." + Guid.NewGuid().ToString("N") + ".tmp";
			File.WriteAllBytes(temp, data);
			File.Move(temp, file, true);
		}
	}
}
