/*
 * Runs multiplayer races either from hand-made connection data (race) or through the menu against
 * a running test server (findRace), then steps to chosen race times and checks the traffic, the
 * opponent's replay, the finish and the coins. race fills the static MultiplayerConnection fields
 * before the game scene loads, so the scene reads them at start; Dispose resets the static game
 * type and in-game flag because they outlive a test. Recorded positions are five floats per sample
 * and events 11 bytes each, the layout LibraryTests checks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The multiplayer race: the seeded traffic, the opponent's replay, the finish, the ending screen
/// and the race saved for the next player.
/// </summary>
public class MultiplayerTests : IDisposable
{
	public void Dispose()
	{
		ApplicationController.gameType = GameType.SINGLEPLAYER;
		MultiplayerConnection.isInGame = false;
	}

	/// <summary>
	/// The cast relies on the scene's traffic controller being the multiplayer kind when the game
	/// type is multiplayer.
	/// </summary>
	static MultiPlayerTrafficController traffic { get { return (MultiPlayerTrafficController)TrafficController.instance; } }

	/// <summary>
	/// A race as the mode screen would start it after a find, without the server.
	/// </summary>
	static void race(int seed, float[] positions, byte[] events, int globalSeed = 0)
	{
		Fixture.start();
		// globalSeed sets Unity's shared random state, so comparing layouts under different global
		// seeds shows whether the layout depends only on the room seed.
		UnityEngine.Random.seed = globalSeed;
		ApplicationController.gameType = GameType.MULTIPLAYER;
		// TargetDistance 1 is the finish distance the server races below run to.
		MultiplayerConnection.SelectedRoomType = new MultiPlayerGameType { Name = "Sprint", Bet = 100, TargetDistance = 1 };
		MultiplayerConnection.CarData = MultiplayerConnection.OpponentCarData = new MultiplayerCarData { CarModel = "hatchback", Plate = "" };
		byte[] bytes = new byte[positions.Length * 4];
		Buffer.BlockCopy(positions, 0, bytes, 0, bytes.Length);
		MultiplayerConnection.GameData = new MultiplayerConnection.MultiplayerGameData
		{
			Seed = seed,
			MultiplayerData = new MultiplayerData(bytes, events),
			Opponent = new MultiplayerConnection.OpponentData { Name = "rival" }
		};
		Host.LoadScene(GameScene.build);
		Host.Step();
	}

	static string layout()
	{
		// One entry per car (lane, position bounds and sine offset), joined into one string so two
		// layouts can be compared with a single equality check.
		return string.Join(";", traffic.aiControllers.ConvertAll(ai => ai.currentLaneIndex + " " + ai.multiplayerPositionMin + " " + ai.multiplayerPositionMax + " " + ai.multiplayerSinOffset));
	}

	static void stepUntilRaceTime(float time)
	{
		// Steps whole frames, so it stops on the first frame at or past the given time.
		while (GameController.multiplayerGameTime < time)
			Host.Step();
	}

	[Fact]
	public void theSameSeedGivesTheSameTrafficLayout()
	{
		// Room seed 7 must give the same layout under global seeds 1 and 2, while seed 8 must give
		// a different one.
		race(7, new float[0], null, 1);
		string first = layout();
		race(7, new float[0], null, 2);
		Assert.Equal(first, layout());
		race(8, new float[0], null, 1);
		Assert.NotEqual(first, layout());
		Fixture.noErrors();
	}

	[Fact]
	public void aRecordedRunReplaysTheOpponentBetweenItsSamplesWithItsEvents()
	{
		// Samples: time, x, z, pitch, score.
		float[] samples = { -0.1f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 1f, 1.7f, 100f, 0f, 4f, 2f, 1.7f, 300f, 0f, 9f };
		// Between the samples at times 1 and 2, z runs from 100 to 300 while x stays 1.7, so at
		// time t the opponent's z is 100 + 200 × (t - 1).
		race(5, samples, null);
		AIController crashed = traffic.aiControllers[3];
		// The events are set after the scene has loaded; the crash at -2.95 falls before race time
		// 0 and names traffic car 3 by index together with its offset.
		MultiplayerConnection.GameData.MultiplayerData.IngameData = bytes(
			new IngameData { Time = -2.95f, Type = IngameData.Kind.CRASH, Index = 3, Value = crashed.multiplayerOffset },
			new IngameData { Time = 0.5f, Type = IngameData.Kind.NEAR_PASS, Value = 3 });
		stepUntilRaceTime(-2.9f);
		Assert.True(crashed.isCrashed);

		stepUntilRaceTime(0.6f);
		// A near pass of value 3 at time 0.5 sets the multiplier to 3 for five seconds, so the
		// time-left fraction is (5.5 - t) / 5, 0.98 at t = 0.6.
		Assert.Equal(3, GameController.opponentScoreMultiplier);
		Assert.Equal((5.5f - GameController.multiplayerGameTime) / 5f, GameController.getOpponentScoreMultiplierTimeLeftPercent(), 3);
		stepUntilRaceTime(1.5f);
		Vector3 opponent = GameController.opponentController.getPosition();
		Assert.Equal(1.7f, opponent.x, 3);
		Assert.Equal(100f + 200f * (GameController.multiplayerGameTime - 1f), opponent.z, 2);
		// The opponent's score must already be 9, the time-2 sample's value, while its position is
		// still between samples.
		Assert.Equal(9f, GameController.opponentScore);
		Fixture.noErrors();
	}

	static byte[] bytes(params IngameData[] events)
	{
		// 11 bytes per event, laid end to end in the given order.
		byte[] data = new byte[events.Length * 11];
		for (int i = 0; i < events.Length; i++)
			events[i].Serialize().CopyTo(data, i * 11);
		return data;
	}

	/// <summary>
	/// A new player syncs, opens the main menu and starts a race in the first room through the
	/// mode screen; the traffic is parked so that nothing crashes.
	/// </summary>
	static MultiplayerUIController findRace(GameServer server)
	{
		Fixture.start();
		TestServer.use(server);
		Host.RegisterScene(MenuScene.name, MenuScene.build);
		Host.RegisterScene("highway", GameScene.build);
		Application.LoadLevel(MenuScene.name);
		// Waits for the first sync to give the player a user id before entering multiplayer.
		Fixture.until(() => DataController.instance.user_id > 0);
		ApplicationController.selectedLevel = "highway";
		ModeSelectController.instance.buttonMultiplayerClicked(0);
		Fixture.until(() => Application.loadedLevelName == "highway");
		Host.Step();
		// Parked traffic keeps the player from crashing, so the race ends only at the target
		// distance.
		foreach (AIController ai in traffic.aiControllers)
			ai.isActive = false;
		return GameController.instance.multiplayerUIController;
	}

	static void finishAndSave()
	{
		Host.SetKey(KeyCode.UpArrow, true);
		Fixture.until(() => MultiplayerConnection.GameData.SelfFinished, 60f);
		Fixture.until(() => !GameController.isRecording);
		Host.WaitForDownloads();
	}

	[Fact]
	public void aRaceIsWonOrLostAtTheTargetDistanceAndTheNextPlayerRacesItsRecording()
	{
		using (GameServer server = TestServer.start())
		{
			MultiplayerUIController screen = findRace(server);
			// Entering the room takes the 100 bet from a new player's zero coins.
			Assert.Equal(-100, DataController.instance.coins);
			int seed = MultiplayerConnection.GameData.Seed;
			stepUntilRaceTime(1f);
			// A near pass at time 1 puts an event into the recording for the next player to
			// replay.
			GameController.playerMadeNearPass(1f);
			finishAndSave();
			Assert.Equal(1f, GameController.carController.getDistance(), 1);
			Assert.True(screen.endingSelfWin.activeSelf);
			Assert.True(screen.endingSelfNewHighScore.activeSelf);
			// The win takes the coins from -100 to 100, a gain of 200.
			Assert.Equal(100, DataController.instance.coins);
			Assert.Equal(1, DataController.instance.wins);
			float[] recorded = GameController.multiplayerDataCar.ToArray();
			byte[] events = bytes(GameController.multiplayerDataEvents.ToArray());
			Fixture.noErrors();

			// Another player finds that run and starts two seconds late, so the recording wins.
			screen = findRace(server);
			MultiplayerData found = MultiplayerConnection.GameData.MultiplayerData;
			Assert.Equal(seed, MultiplayerConnection.GameData.Seed);
			Assert.Equal(recorded.Length * 4, found.OpponentPositions.Length);
			// The float 12 bytes from the end of the stored positions must equal the recording's
			// third-from-last float, so the server returned the recording's bytes unchanged.
			Assert.Equal(recorded[recorded.Length - 3], BitConverter.ToSingle(found.OpponentPositions, found.OpponentPositions.Length - 12));
			Assert.Equal(events, found.IngameData);
			// Holding back the gas for two race seconds lets the replayed opponent finish first;
			// the replayed near pass must have set the multiplier to 2 by then.
			stepUntilRaceTime(2f);
			Assert.Equal(2, GameController.opponentScoreMultiplier);
			finishAndSave();
			Assert.InRange(GameController.multiplayerOpponentFinishTime, 1f, GameController.multiplayerSelfFinishTime);
			Assert.True(screen.endingOpponentWin.activeSelf);
			Assert.False(screen.endingSelfWin.activeSelf);
			Assert.True(screen.endingSelfNewHighScore.activeSelf);
			// The loss leaves the coins at -100, the bet not returned.
			Assert.Equal(-100, DataController.instance.coins);
			Fixture.noErrors();
		}
	}

	[Fact]
	public void aCrashLosesTheRaceAndStoresNoBestTime()
	{
		race(5, new float[0], null);
		stepUntilRaceTime(0.5f);
		// With no extra life the crash must end the race at once, shown as the opponent's win with
		// no new high score.
		GameController.carController.hasExtraLife = false;
		GameController.instance.playerMadeCrash(CollisionType.LEFT, null);
		MultiplayerUIController screen = GameController.instance.multiplayerUIController;
		Assert.True(MultiplayerConnection.GameData.SelfFinished);
		Assert.True(screen.endingOpponentWin.activeSelf);
		Assert.False(screen.endingSelfNewHighScore.activeSelf);
		// Nothing was stored, so any time is a new best.
		Assert.True(DataController.instance.setHighScoreForDistance(1, 1000f));
		Fixture.noErrors();
	}
}
