using System;
using System.IO;

/// <summary>
/// The game-server stand-in on a free local port with its own copy of the settings file, and the
/// game's requests pointed at it.
/// </summary>
public static class TestServer
{
	public static string settingsPath;

	public static GameServer start()
	{
		settingsPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N") + ".json");
		Directory.CreateDirectory(Path.GetDirectoryName(settingsPath));
		File.Copy(Path.Combine(AppContext.BaseDirectory, "settings.json"), settingsPath);
		return MenuRun.startServer(settingsPath);
	}

	public static void use(GameServer server)
	{
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + server.Port);
	}
}
