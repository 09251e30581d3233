// Stand-in for the game engine's scripting API (UnityEngine): WWWForm, the fields of a form POST.
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Net.Http.Headers;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();
		readonly List<(string field, byte[] data, string file, string mime)> m_Files = new List<(string, byte[], string, string)>();

		public void AddField(string fieldName, string value) => m_Fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
		public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString(CultureInfo.InvariantCulture));

		internal HttpContent CreateContent()
		{
			if (m_Files.Count == 0) return new FormUrlEncodedContent(m_Fields);
			var multi = new MultipartFormDataContent();
			foreach (KeyValuePair<string, string> f in m_Fields) multi.Add(new StringContent(f.Value), f.Key);
			foreach (var f in m_Files)
			{
				var part = new ByteArrayContent(f.data);
				part.Headers.ContentType = MediaTypeHeaderValue.Parse(f.mime);
				multi.Add(part, f.field, f.file);
			}
			return multi;
		}
	}
}
