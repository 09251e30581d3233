// Stand-in for the I2 Localization plug-in: the script terms the game reads, looked up in a small
// English term table (terms.csv, embedded in the game assembly).
using System.Collections.Generic;
using System.IO;

namespace I2.Loc
{
	public static class ScriptLocalization
	{
		static Dictionary<string, string> terms;

		/// <summary>
		/// This stub reads a single English table from terms.csv and ignores
		/// LocalizationManager.CurrentLanguageCode, whereas I2 Localization translates into the
		/// current language.
		/// </summary>
		static string get(string term)
		{
			if (terms == null)
			{
				terms = new Dictionary<string, string>();
				using (Stream stream = typeof(ScriptLocalization).Assembly.GetManifestResourceStream("terms.csv"))
				using (StreamReader reader = new StreamReader(stream))
				{
					string line;
					while ((line = reader.ReadLine()) != null)
					{
						int comma = line.IndexOf(',');
						if (comma > 0)
							terms[line.Substring(0, comma)] = line.Substring(comma + 1);
					}
				}
			}
			return terms.TryGetValue(term, out string text) ? text : term;
		}

		public static string congratulations { get { return get("congratulations"); } }
		public static string download { get { return get("download"); } }
		public static string error { get { return get("error"); } }
		public static string invitetext { get { return get("invitetext"); } }
		public static string leveldownloaderror { get { return get("leveldownloaderror"); } }
		public static string notenoughcoinsforitem { get { return get("notenoughcoinsforitem"); } }
		public static string noticketsleft { get { return get("noticketsleft"); } }
		public static string ok { get { return get("ok"); } }
		public static string store { get { return get("store"); } }
		public static string unlockedcarwithinvites { get { return get("unlockedcarwithinvites"); } }
	}
}
