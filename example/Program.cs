// The engine's part: starts the game's scenes and runs the frame loop, printing what happens.
//   dotnet run --project example -- oneway|twoway|freeride [seconds] | boot | multiplayer [room] [user] | menu | wheel | invite | studio | tirestudio
using System;
using System.Reflection;
using UnityEngine;

public static class Program
{
	const float frame = 1f / 60f;

	public static int Main(string[] args)
	{
		string mode = args.Length > 0 ? args[0] : "oneway";
		float seconds = args.Length > 1 ? float.Parse(args[1], System.Globalization.CultureInfo.InvariantCulture) : 30f;
		switch (mode)
		{
			case "oneway": return race(GameType.SINGLEPLAYER, LaneType.ONEWAY, seconds);
			case "twoway": return race(GameType.SINGLEPLAYER, LaneType.TWOLANES, seconds);
			case "freeride": return race(GameType.FREE_RIDE, LaneType.ONEWAY, seconds);
			case "boot": return BootRun.run();
			case "multiplayer": return MultiplayerRun.run(args);
			case "menu": return MenuRun.menu();
			case "wheel": return MenuRun.wheel();
			case "invite": return MenuRun.invite();
			case "studio": return StudioScene.run(false);
			case "tirestudio": return StudioScene.run(true);
		}
		Console.Error.WriteLine("usage: example oneway|twoway|freeride [seconds] | boot | multiplayer [room] [user] | menu | wheel | invite | studio | tirestudio");
		return 2;
	}

	/// <summary>
	/// A single-player run: the driver holds the gas and steers into the lane with the most room
	/// ahead, braking when there is none.
	/// </summary>
	static int race(GameType gameType, LaneType laneType, float seconds)
	{
		Catalogue.registerPrefabs();
		Catalogue.createUserData();
		ApplicationController.gameType = gameType;
		ApplicationController.laneType = laneType;
		Host.RegisterScene("highway", GameScene.build);
		Application.LoadLevel("highway");

		FieldInfo gear = typeof(CarController).GetField("currentGear", BindingFlags.NonPublic | BindingFlags.Instance);
		Console.WriteLine("{0} run of {1} s", mode(gameType, laneType), seconds);
		Host.SetKey(KeyCode.UpArrow, true);
		int frames = (int)(seconds / frame);
		for (int i = 1; i <= frames && GameController.gameStatus != GameStatus.ENDED; i++)
		{
			drive();
			Host.Step(frame);
			if (i % 60 == 0)
			{
				CarController car = GameController.carController;
				Console.WriteLine("t={0,5:0}s  speed={1,6:0.0}  gear={2}  distance={3,6:0.000} km  score={4,7:0.0}  traffic={5}  near passes={6}  crashes={7}  exhaust={8}",
					Time.time, car.currentSpeed, gear.GetValue(car), car.getDistance(), GameController.selfScore,
					TrafficController.instance.activeAI.Count, GameController.nearPassCount, GameController.crashCount,
					Array.Exists(car.exhaustControllers, exhaust => exhaust.flame.isPlaying) ? "burning" : "off");
			}
		}
		Console.WriteLine(GameController.gameStatus == GameStatus.ENDED
			? string.Format("the run ended in a crash at {0:0.000} km with a score of {1:0.0}", GameController.carController.getDistance(), GameController.selfScore)
			: string.Format("time up at {0:0.000} km with a score of {1:0.0}", GameController.carController.getDistance(), GameController.selfScore));
		foreach (Exception e in Host.Exceptions)
			Console.Error.WriteLine(e);
		return Host.Exceptions.Count == 0 ? 0 : 1;
	}

	/// <summary>
	/// Sets the keys as a driver would: toward the lane whose nearest car ahead is farthest.
	/// </summary>
	static void drive()
	{
		Vector3 position = GameController.carController.getPosition();
		float targetX = position.x;
		float bestRoom = -1f;
		float currentRoom = room(position, position.x);
		// Right to left, so that on a tie the driver keeps to the right, out of oncoming traffic.
		for (int lane = GameScene.lanePositions.Length - 1; lane >= 0; lane--)
		{
			float laneX = GameScene.lanePositions[lane];
			// The way there must be free too: the room of a lane counts every lane crossed.
			float laneRoom = room(position, laneX);
			foreach (float crossedX in GameScene.lanePositions)
				if (Mathf.Abs(crossedX - position.x) > 1.2f && crossedX > Mathf.Min(laneX, position.x) && crossedX < Mathf.Max(laneX, position.x))
					laneRoom = Mathf.Min(laneRoom, room(position, crossedX));
			if (laneRoom > bestRoom + 5f || (laneRoom >= bestRoom - 5f && Mathf.Abs(laneX - position.x) < Mathf.Abs(targetX - position.x)))
			{
				bestRoom = laneRoom;
				targetX = laneX;
			}
		}
		Host.SetKey(KeyCode.RightArrow, targetX - position.x > 0.4f);
		Host.SetKey(KeyCode.LeftArrow, targetX - position.x < -0.4f);
		Host.SetKey(KeyCode.DownArrow, currentRoom < GameController.carController.currentSpeed * 0.25f);
	}

	static float room(Vector3 position, float laneX)
	{
		float room = 1000f;
		foreach (AIController ai in TrafficController.instance.activeAI)
		{
			Vector3 aiPosition = ai.transform.position;
			// An oncoming car closes the gap about four times as fast.
			if (Mathf.Abs(aiPosition.x - laneX) < 2.4f && aiPosition.z + ai.halfLength > position.z - 2.5f)
				room = Mathf.Min(room, (aiPosition.z - ai.halfLength - position.z) / (ai.isSameDirection ? 1f : 4f));
		}
		return room;
	}

	static string mode(GameType gameType, LaneType laneType)
	{
		return gameType == GameType.FREE_RIDE ? "free ride" : laneType == LaneType.TWOLANES ? "two-way" : "one-way";
	}
}
