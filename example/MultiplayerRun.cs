// The engine's part: a multiplayer race as a player would run it, against the game-server
// stand-in at GAME_SERVER_URL: boot, main menu, level and room through the menus' handlers, the
// race with a simple driver, the finish and the ending screen.
//   dotnet run --project example -- multiplayer [room] [user]
// The user names the player and, unless GAME_DATA_PATH is set, picks the PlayerPrefs folder, so
// two runs with two users race each other: the second finds the first one's recording.
using System;
using System.IO;
using UnityEngine;

public static class MultiplayerRun
{
	const string level = "highway";

	public static int run(string[] args)
	{
		if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SERVER_URL")))
		{
			Console.Error.WriteLine("set GAME_SERVER_URL to the game-server stand-in, e.g. http://127.0.0.1:5055 (start it with: dotnet run --project stubs/GameServer -- 5055)");
			return 2;
		}
		int room = args.Length > 1 ? int.Parse(args[1]) : 0;
		string user = args.Length > 2 ? args[2] : null;
		if (user != null && string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_DATA_PATH")))
			Environment.SetEnvironmentVariable("GAME_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-data-" + user));

		BootRun.boot();
		if (user != null)
			DataController.instance.username = user;
		Host.RegisterScene(level, GameScene.build);
		Console.WriteLine("player {0} (user id {1}), coins before: {2}", DataController.instance.username, DataController.instance.user_id, DataController.instance.coins);

		// The level screen: a first click buys a free level, the next one selects it.
		LevelMenuController.instance.display();
		for (int i = 0; i < 3 && !ModeSelectController.instance.container.activeSelf; i++)
		{
			LevelMenuController.instance.buttonLevelClicked(level);
			Host.Step();
		}
		if (ApplicationController.instance.syncedData.gameTypes == null)
		{
			Console.WriteLine("no rooms: the settings sync got no answer (is the server running at GAME_SERVER_URL?)");
			return BootRun.report() + 1;
		}
		ModeSelectController.instance.buttonMultiplayerClicked(room);
		for (int i = 0; i < 600 && Application.loadedLevelName != level; i++)
		{
			Host.WaitForDownloads(10f);
			Host.Step();
		}
		if (Application.loadedLevelName != level)
		{
			Console.WriteLine("no race found (is the server running?)");
			return BootRun.report() + 1;
		}

		MultiPlayerGameType roomType = MultiplayerConnection.SelectedRoomType;
		MultiplayerConnection.MultiplayerGameData game = MultiplayerConnection.GameData;
		float[] recording = new float[game.MultiplayerData.OpponentPositions.Length / 4];
		Buffer.BlockCopy(game.MultiplayerData.OpponentPositions, 0, recording, 0, recording.Length * 4);
		Console.WriteLine("room {0}: bet {1}, {2}; seed {3}; opponent {4} ({5}, {6} wins) in a {7}; its recording: {8} samples, {9} events; coins after the bet: {10}",
			roomType.Name, roomType.Bet, roomType.TargetDistance > 0 ? "to " + roomType.TargetDistance + " km" : "to " + roomType.TargetPoint + " points",
			game.Seed, game.Opponent.Name, game.Opponent.Country, game.Opponent.Wins, MultiplayerConnection.OpponentCarData.CarModel,
			recording.Length / 5, game.MultiplayerData.IngameData == null ? 0 : game.MultiplayerData.IngameData.Length / 11, DataController.instance.coins);

		MultiplayerUIController hud = GameController.instance.multiplayerUIController;
		Host.SetKey(KeyCode.UpArrow, true);
		float endTime = float.MaxValue;
		string saved = "no";
		for (int i = 1; i < 60 * 180 && Time.time < endTime; i++)
		{
			if (!game.SelfFinished)
				drive();
			else if (endTime == float.MaxValue)
				endTime = Time.time + 5f;
			Host.WaitForDownloads(10f);
			Host.Step();
			// The ending screen sends the recording once, a second after the finish.
			if (game.SelfFinished && !GameController.isRecording && saved == "no")
				saved = string.Format("sent ({0} samples, {1} events)", GameController.multiplayerDataCar.Count / 5, GameController.multiplayerDataEvents.Count);
			if (i % 60 == 0 && !game.SelfFinished)
				Console.WriteLine("t={0,5:0.0}  HUD: self {1} / opponent {2}  multipliers x{3} / x{4}  opponent z={5,7:0.0} (recording says {6})",
					GameController.multiplayerGameTime,
					roomType.TargetDistance > 0 ? hud.selfDistance.text : hud.selfScore.text,
					roomType.TargetDistance > 0 ? hud.opponentDistance.text : hud.opponentScore.text,
					GameController.selfScoreMultiplier, GameController.opponentScoreMultiplier,
					GameController.opponentController.getPosition().z, recorded(recording, GameController.multiplayerGameTime));
		}
		Host.SetKey(KeyCode.UpArrow, false);

		Console.WriteLine("finish: {0} won; times {1} / {2}; {3}", hud.endingSelfWin.activeSelf ? "you" : "the opponent",
			hud.endingSelfTime.text, hud.endingOpponentTime.text, GameController.carController.carStatus == CarStatus.CRASHED ? "you crashed" : "no crash");
		Console.WriteLine("ending screen: {0} ({1} wins, {2}) vs {3} ({4} wins, {5}); pot {6}, coins shown {7}",
			hud.endingSelfName.text, hud.endingSelfWins.text, hud.endingSelfCountry.text,
			hud.endingOpponentName.text, hud.endingOpponentWins.text, hud.endingOpponentCountry.text,
			roomType.Bet * 2, hud.endingCoinCount.text);
		Console.WriteLine("coins after: {0}", DataController.instance.coins);
		Console.WriteLine("run saved to the server: {0}", saved);

		// The ending screen's way back: more coins, in the main menu's store.
		hud.buttonAddCoinsClicked();
		for (int i = 0; i < 60 && Application.loadedLevelName != MenuScene.name; i++)
			Host.Step();
		Host.Step();
		Console.WriteLine("add coins: main menu up {0}, store open {1}", Application.loadedLevelName == MenuScene.name, StoreController.instance.container.activeSelf);
		return BootRun.report();
	}

	/// <summary>
	/// The opponent's z at the given time, between the recorded samples around it.
	/// </summary>
	static string recorded(float[] recording, float time)
	{
		for (int i = 5; i < recording.Length; i += 5)
		{
			if (recording[i] >= time && recording[i - 5] <= time && recording[i - 5] >= 0f)
				return Mathf.Lerp(recording[i - 3], recording[i + 2], (time - recording[i - 5]) / (recording[i] - recording[i - 5])).ToString("0.0");
		}
		return "nothing";
	}

	/// <summary>
	/// Sets the keys as a driver would: toward the lane whose nearest car ahead is farthest.
	/// </summary>
	static void drive()
	{
		Vector3 position = GameController.carController.getPosition();
		float targetX = position.x;
		float bestRoom = -1f;
		foreach (float laneX in GameScene.lanePositions)
		{
			float laneRoom = room(position, laneX);
			if (laneRoom > bestRoom + 5f || (laneRoom >= bestRoom - 5f && Mathf.Abs(laneX - position.x) < Mathf.Abs(targetX - position.x)))
			{
				bestRoom = laneRoom;
				targetX = laneX;
			}
		}
		Host.SetKey(KeyCode.RightArrow, targetX - position.x > 0.4f);
		Host.SetKey(KeyCode.LeftArrow, targetX - position.x < -0.4f);
		Host.SetKey(KeyCode.DownArrow, room(position, position.x) < 12f);
	}

	static float room(Vector3 position, float laneX)
	{
		float room = 1000f;
		foreach (AIController ai in ((MultiPlayerTrafficController)TrafficController.instance).aiControllers)
		{
			Vector3 aiPosition = ai.transform.position;
			if (Mathf.Abs(aiPosition.x - laneX) < 2.4f && aiPosition.z + ai.halfLength > position.z - 2.5f)
				room = Mathf.Min(room, aiPosition.z - ai.halfLength - position.z);
		}
		return room;
	}
}
