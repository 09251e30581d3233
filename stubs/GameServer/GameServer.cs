// Stand-in for the game's web server and CDN: sync, multiplayer races (find/save), batches and scene bundles, all in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading;

public class GameServer : IDisposable
{
	class User
	{
		public int id;
		public string pass, name = "", country = "";
		public int wins;
	}

	class Race
	{
		public int gameID, userID, seed, wins;
		public string room, name, country, positions, events;
		public JsonObject car;
	}

	readonly object sync = new object();
	readonly Dictionary<int, User> users = new Dictionary<int, User>();
	readonly Dictionary<string, int> uuids = new Dictionary<string, int>();
	readonly List<Race> races = new List<Race>();
	readonly string settingsPath;
	int nextUserID = 1001, nextGameID = 1;
	HttpListener listener;
	Thread loop;

	public int Port { get; }

	public GameServer(int port, string settingsPath = null)
	{
		Port = port;
		this.settingsPath = settingsPath ?? Path.Combine(AppContext.BaseDirectory, "settings.json");
	}

	public void Start()
	{
		if (listener != null) return;
		listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
		listener.Start();
		loop = new Thread(acceptLoop) { IsBackground = true, Name = "GameServer" };
		loop.Start();
	}

	public void Stop()
	{
		var l = listener;
		listener = null;
		if (l == null) return;
		try { l.Stop(); l.Close(); } catch (Exception) { }
		loop?.Join(2000);
	}

	public void Dispose() => Stop();

	void acceptLoop()
	{
		var l = listener;
		while (l != null && l.IsListening)
		{
			HttpListenerContext ctx;
			try { ctx = l.GetContext(); }
			catch (Exception) { break; }
			ThreadPool.QueueUserWorkItem(_ => handle(ctx));
		}
	}

	void handle(HttpListenerContext ctx)
	{
		var res = ctx.Response;
		try
		{
			var req = ctx.Request;
			string path = req.Url.AbsolutePath;
			if (req.HttpMethod == "GET" && path.StartsWith("/bundle/scene/") && path.EndsWith(".unity3D"))
			{
				string id = path.Substring(14, path.Length - 14 - 8);
				if (Regex.IsMatch(id, "^[A-Za-z0-9_-]+$")) { sendBundle(res, id); return; }
			}
			else if (req.HttpMethod == "POST" && path.StartsWith("/cmd/"))
			{
				string body;
				using (var reader = new StreamReader(req.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
				var form = parseForm(body);
				switch (path)
				{
					case "/cmd/sync": sendJson(res, 200, doSync(form)); return;
					case "/cmd/findgame2": sendJson(res, 200, doFind(form)); return;
					case "/cmd/savegame2": sendJson(res, 200, doSave(form)); return;
					case "/cmd/getbatch": sendText(res, 200, doBatch(form)); return;
				}
			}
			sendText(res, 404, "not found");
		}
		catch (AuthException) { sendText(res, 403, "forbidden"); }
		catch (Exception e) { try { sendText(res, 500, e.Message); } catch (Exception) { } }
	}

	class AuthException : Exception { }

	JsonObject doSync(Dictionary<string, string> f)
	{
		User u = null;
		lock (sync)
		{
			int id = num(f, "user_id");
			string pass = str(f, "pass"), uuid = str(f, "uuid");
			// a known id with the wrong pass is treated as a new device
			if (id > 0) u = users.TryGetValue(id, out var known) ? (known.pass == pass ? known : null) : register(id, pass);
			if (u == null && uuid != "" && uuids.TryGetValue(uuid, out int byUuid)) u = users[byUuid];
			if (u == null) u = register(0, "");
			if (uuid != "") uuids[uuid] = u.id;
			remember(u, f);
		}
		var settings = JsonNode.Parse(File.ReadAllText(settingsPath), null, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip });
		return new JsonObject { ["settings"] = settings, ["userID"] = u.id, ["pass"] = u.pass };
	}

	JsonObject doFind(Dictionary<string, string> f)
	{
		string room = str(f, "room");
		lock (sync)
		{
			var u = auth(f);
			remember(u, f);
			for (int i = races.Count - 1; i >= 0; i--)
			{
				var r = races[i];
				if (r.room != room || r.userID == u.id) continue;
				return new JsonObject
				{
					["gameID"] = r.gameID, ["seed"] = r.seed,
					["opponent"] = new JsonObject { ["userID"] = r.userID, ["name"] = r.name, ["country"] = r.country, ["wins"] = r.wins },
					["car"] = r.car.DeepClone(), ["positions"] = r.positions, ["events"] = r.events,
				};
			}
		}
		return new JsonObject
		{
			["gameID"] = 0, ["seed"] = Random.Shared.Next(),
			["opponent"] = new JsonObject { ["userID"] = 0, ["name"] = "Rival", ["country"] = "", ["wins"] = 0 },
			["car"] = car(f), ["positions"] = null, ["events"] = null,
		};
	}

	JsonObject doSave(Dictionary<string, string> f)
	{
		int gameID = 0;
		lock (sync)
		{
			var u = auth(f);
			remember(u, f);
			string positions = base64(f, "positions");
			if (positions != "")
			{
				gameID = nextGameID++;
				races.Add(new Race
				{
					gameID = gameID, userID = u.id, room = str(f, "room"), seed = num(f, "seed"),
					name = str(f, "name"), country = str(f, "country"), wins = num(f, "wins"),
					car = car(f), positions = positions, events = base64(f, "events"),
				});
			}
		}
		return new JsonObject { ["ok"] = true, ["gameID"] = gameID };
	}

	string doBatch(Dictionary<string, string> f)
	{
		lock (sync)
		{
			if (!users.TryGetValue(num(f, "user_id"), out var u) || u.pass != str(f, "pass")) throw new AuthException();
		}
		return Convert.ToBase64String(RandomNumberGenerator.GetBytes(48));
	}

	// caller holds the lock; an id unknown to this run is adopted so a stored id survives a restart
	User auth(Dictionary<string, string> f)
	{
		int id = num(f, "user_id");
		string pass = str(f, "pass");
		if (id <= 0) throw new AuthException();
		if (users.TryGetValue(id, out var u)) return u.pass == pass ? u : throw new AuthException();
		return register(id, pass);
	}

	User register(int id, string pass)
	{
		if (id <= 0) id = nextUserID;
		nextUserID = Math.Max(nextUserID, id + 1);
		var u = new User { id = id, pass = pass != "" ? pass : RandomNumberGenerator.GetHexString(16, true) };
		users[id] = u;
		return u;
	}

	static void remember(User u, Dictionary<string, string> f)
	{
		if (f.ContainsKey("name")) u.name = f["name"];
		if (f.ContainsKey("country")) u.country = f["country"];
		if (f.ContainsKey("wins")) u.wins = num(f, "wins");
	}

	static JsonObject car(Dictionary<string, string> f) => new JsonObject
	{
		["model"] = str(f, "car_model"), ["color"] = num(f, "car_color"), ["decal"] = num(f, "car_decal"), ["tire"] = num(f, "car_tire"),
		["plate"] = str(f, "car_plate"), ["maxSpeed"] = flt(f, "car_maxspeed"), ["acceleration"] = flt(f, "car_acceleration"),
		["handling"] = flt(f, "car_handling"), ["braking"] = flt(f, "car_braking"), ["nitro"] = flt(f, "car_nitro"),
	};

	static Dictionary<string, string> parseForm(string body)
	{
		var f = new Dictionary<string, string>();
		foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
		{
			int eq = pair.IndexOf('=');
			string k = eq < 0 ? pair : pair.Substring(0, eq), v = eq < 0 ? "" : pair.Substring(eq + 1);
			f[unescape(k)] = unescape(v);
		}
		return f;
	}

	static string unescape(string s) => Uri.UnescapeDataString(s.Replace('+', ' '));
	static string str(Dictionary<string, string> f, string k) => f.TryGetValue(k, out var v) ? v : "";
	// base64 never holds spaces: a '+' the client left unescaped comes back as one
	static string base64(Dictionary<string, string> f, string k) => str(f, k).Replace(' ', '+');
	static int num(Dictionary<string, string> f, string k) => int.TryParse(str(f, k), NumberStyles.Integer, CultureInfo.InvariantCulture, out int n) ? n : 0;
	static float flt(Dictionary<string, string> f, string k) => float.TryParse(str(f, k), NumberStyles.Float, CultureInfo.InvariantCulture, out float x) ? x : 0f;

	static void sendJson(HttpListenerResponse res, int status, JsonNode json) => send(res, status, "application/json", Encoding.UTF8.GetBytes(json.ToJsonString()));
	static void sendText(HttpListenerResponse res, int status, string text) => send(res, status, "text/plain", Encoding.UTF8.GetBytes(text));

	static void sendBundle(HttpListenerResponse res, string id)
	{
		var text = Encoding.ASCII.GetBytes("placeholder bundle " + id);
		var bytes = new byte[Math.Max(1024, text.Length)];
		text.CopyTo(bytes, 0);
		send(res, 200, "application/octet-stream", bytes);
	}

	static void send(HttpListenerResponse res, int status, string type, byte[] body)
	{
		res.StatusCode = status;
		res.ContentType = type;
		res.ContentLength64 = body.Length;
		res.OutputStream.Write(body, 0, body.Length);
		res.Close();
	}
}
