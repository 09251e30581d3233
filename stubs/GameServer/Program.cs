// Stand-in for the game's web server and CDN: command-line entry point.
using System;
using System.Runtime.InteropServices;
using System.Threading;

public static class Program
{
	public static int Main(string[] args)
	{
		if (args.Length < 1 || !int.TryParse(args[0], out int port) || port <= 0 || port > 65535)
		{
			Console.Error.WriteLine("usage: GameServer <port> [settings.json]");
			return 2;
		}
		var stop = new ManualResetEventSlim();
		Console.CancelKeyPress += (_, e) => { e.Cancel = true; stop.Set(); };
		using var term = PosixSignalRegistration.Create(PosixSignal.SIGTERM, ctx => { ctx.Cancel = true; stop.Set(); });
		using var server = new GameServer(port, args.Length > 1 ? args[1] : null);
		server.Start();
		Console.WriteLine("game server stand-in listening on http://127.0.0.1:" + port);
		stop.Wait();
		return 0;
	}
}
