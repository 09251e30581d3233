// Stand-in for the game engine's scripting API (UnityEngine): WWW, a real HTTP request run in the background (GET, or form POST); GAME_SERVER_URL redirects every request.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };
		static readonly List<Task> s_InFlight = new List<Task>();

		readonly string m_Url;
		readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
		volatile bool m_Done;
		float m_Progress;
		byte[] m_Bytes = new byte[0];
		string m_Error;
		AssetBundle m_Bundle;

		/// <summary>POST of the form (application/x-www-form-urlencoded).</summary>
		public WWW(string url, WWWForm form) : this(url, form.CreateContent(), -1) { }

		WWW(string url, HttpContent content, int cacheVersion)
		{
			m_Url = url;
			Task task = Task.Run(() => Run(content, cacheVersion));
			lock (s_InFlight) s_InFlight.Add(task);
		}

		WWW(string url, byte[] cached, bool fromCache)
		{
			m_Url = url;
			m_Bytes = cached;
			m_Progress = 1f;
			m_Done = true;
		}

		/// <summary>The URL with its scheme, host and port replaced by those of GAME_SERVER_URL, when that is set.</summary>
		internal static string Rewrite(string url)
		{
			string server = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
			if (string.IsNullOrEmpty(server) || !Uri.TryCreate(server, UriKind.Absolute, out Uri s) || !Uri.TryCreate(url, UriKind.Absolute, out Uri u))
				return url;
			return s.GetLeftPart(UriPartial.Authority) + u.PathAndQuery;
		}

		async Task Run(HttpContent content, int cacheVersion)
		{
			try
			{
				using var request = new HttpRequestMessage(content == null ? HttpMethod.Get : HttpMethod.Post, Rewrite(m_Url)) { Content = content };
				using HttpResponseMessage response = await s_Client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, m_Cancel.Token);
				long? length = response.Content.Headers.ContentLength;
				using Stream stream = await response.Content.ReadAsStreamAsync(m_Cancel.Token);
				var buffer = new MemoryStream();
				var chunk = new byte[16384];
				int n;
				while ((n = await stream.ReadAsync(chunk, 0, chunk.Length, m_Cancel.Token)) > 0)
				{
					buffer.Write(chunk, 0, n);
					if (length > 0) Volatile.Write(ref m_Progress, Math.Min(0.99f, buffer.Length / (float)length.Value));
				}
				m_Bytes = buffer.ToArray();
				if (!response.IsSuccessStatusCode)
					m_Error = (int)response.StatusCode + " " + (response.ReasonPhrase ?? response.StatusCode.ToString());
				else if (cacheVersion >= 0)
					Caching.Store(m_Url, cacheVersion, m_Bytes);
			}
			catch (Exception e)
			{
				m_Error = e is OperationCanceledException ? "Request aborted or timed out" : e.Message;
			}
			finally
			{
				Volatile.Write(ref m_Progress, 1f);
				m_Done = true;
				lock (s_InFlight) s_InFlight.RemoveAll(t => t.IsCompleted);
			}
		}

		public bool isDone => m_Done;
		public float progress => m_Done ? 1f : Volatile.Read(ref m_Progress);

		/// <summary>Null on success; the status ("404 Not Found") or the exception message on failure.</summary>
		public string error => m_Done ? m_Error : null;
		public string text => m_Done ? Encoding.UTF8.GetString(m_Bytes).TrimStart('\uFEFF') : "";

		/// <summary>The downloaded bundle, named after the URL's file name; reading it makes the streamed scene of that name loadable.</summary>
		public AssetBundle assetBundle
		{
			get
			{
				if (!m_Done || m_Error != null) return null;
				if (m_Bundle == null)
				{
					string path = Uri.TryCreate(m_Url, UriKind.Absolute, out Uri u) ? u.AbsolutePath : m_Url.Split('?')[0];
					string name = Path.GetFileNameWithoutExtension(path);
					m_Bundle = new AssetBundle(m_Bytes) { name = name };
					Runtime.streamedReady.Add(name);
				}
				return m_Bundle;
			}
		}

		public void Dispose() => m_Cancel.Cancel();

		/// <summary>Served from the disk cache when this url and version were downloaded before; else downloaded and remembered.</summary>
		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			byte[] cached = Caching.Read(url, version);
			return cached != null ? new WWW(url, cached, true) : new WWW(url, null, version);
		}

		internal static bool WaitAll(float timeoutSeconds)
		{
			Task[] tasks;
			lock (s_InFlight) tasks = s_InFlight.ToArray();
			return Task.WaitAll(tasks, TimeSpan.FromSeconds(timeoutSeconds));
		}
	}
}
