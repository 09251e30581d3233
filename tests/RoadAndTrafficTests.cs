/*
 * Drives single-player runs and checks the level's tile chain and the traffic controller against
 * fixed distances and speeds. Tiles must stay end to end from the camera's near limit to at least
 * 248 ahead, be reused from a pool and come in runs of alternating types; traffic must spawn only
 * into free lanes, brake behind slower cars, be recycled far behind, switch lanes near the player
 * and take speeds that depend on the game type. Race.place puts chosen traffic cars on the road by
 * hand.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RoadAndTrafficTests
{
	[Fact]
	public void tilesAreLaidAheadRecycledBehindAndRepeatWithinTheirCounts()
	{
		Race.start();
		Host.Step();
		TrafficController.instance.enabled = false;
		CarController car = GameController.carController;
		LevelController level = LevelController.instance;
		Dictionary<float, LevelTile> laid = new Dictionary<float, LevelTile>();
		HashSet<LevelTile> tiles = new HashSet<LevelTile>();
		Host.SetKey(KeyCode.UpArrow, true);
		for (int i = 0; i < 60 * 30; i++)
		{
			Host.Step();
			List<LevelTile> active = level.activeTiles;
			LevelTile last = active[active.Count - 1];
			// Checked on every frame: the last tile starts at least 248 ahead of the car, the
			// first still reaches 2 short of the camera's near limit, and each tile starts where
			// the previous one ends.
			Assert.True(last.transform.position.z >= car.getPosition().z + 248f);
			Assert.True(active[0].transform.position.z + active[0].tileLength >= CameraController.instance.cameraNearLimit - 2f);
			for (int j = 1; j < active.Count; j++)
				Assert.Equal(active[j - 1].transform.position.z + active[j - 1].tileLength, active[j].transform.position.z, 3);
			foreach (LevelTile tile in active)
			{
				// Keyed by start z, so a tile object laid again at a new z counts as a new laid
				// tile while tiles counts it once.
				laid[tile.transform.position.z] = tile;
				tiles.Add(tile);
			}
		}
		Assert.True(car.getDistance() > 1f);
		// The pool is reused: far fewer tile objects than tiles laid.
		Assert.True(laid.Count > 3 * tiles.Count);

		// Runs of one type: straight 2 to 4 tiles, bridge 1 or 2 (the first tile and the run
		// still being laid aside).
		List<int> types = laid.OrderBy(pair => pair.Key).Select(pair => pair.Value.tileType).ToList();
		List<int> runs = new List<int>();
		for (int i = 1; i < types.Count; i++)
		{
			// Starting at i 1 leaves out the first tile, and the last run is dropped as still
			// being laid: types 0,1,1,2,2,2,1 give runs 2, 3, 1, then 2, 3.
			if (i == 1 || types[i] != types[i - 1])
				runs.Add(0);
			runs[runs.Count - 1]++;
		}
		runs.RemoveAt(runs.Count - 1);
		Assert.Equal(0, types[0]);
		Assert.Equal(1, types[1]);
		for (int i = 0; i < runs.Count; i++)
			Assert.InRange(runs[i], i % 2 == 0 ? 1 : 2, i % 2 == 0 ? 2 : 4);
		Assert.Contains(1, runs);
		Assert.Contains(2, runs);
		Fixture.noErrors();
	}

	[Fact]
	public void carsSpawnOnlyInFreeGaps()
	{
		Race.start();
		Host.Step();
		TrafficController traffic = TrafficController.instance;
		// Cars as fast as the player block lanes 0 to 2 across the whole spawn window.
		List<AIController> blockers = new List<AIController>();
		for (int lane = 0; lane < 3; lane++)
			blockers.Add(Race.place(lane, GameScene.lanePositions[lane], 152.5f, 25f));
		Assert.True(Race.until(() => GameController.gameStatus == GameStatus.INGAME, 4f));
		Host.Run(3f);
		List<AIController> spawned = traffic.activeAI.Except(blockers).ToList();
		Assert.NotEmpty(spawned);
		// Every car spawned in three seconds must be in lane 3 at that lane's x, with neighbours
		// more than 15 + 2 × 2.2 = 19.4 apart.
		Assert.All(spawned, ai => Assert.Equal(3, ai.currentLaneIndex));
		Assert.All(spawned, ai => Assert.Equal(GameScene.lanePositions[3], ai.transform.position.x));
		for (int i = 1; i < spawned.Count; i++)
			Assert.True(Mathf.Abs(spawned[i].transform.position.z - spawned[i - 1].transform.position.z) > 15f + 2f * 2.2f);
		Fixture.noErrors();
	}

	[Fact]
	public void carsFollowASlowerCarWithStopLightsAndAreRecycledFarBehind()
	{
		Race.startEmpty();
		TrafficController traffic = TrafficController.instance;
		// The fast car starts 40 behind the slow one in the same lane at twice its speed.
		AIController slow = Race.place(3, GameScene.lanePositions[3], 70f, 30f);
		AIController fast = Race.place(3, GameScene.lanePositions[3], 30f, 60f);
		AIController behind = Race.place(0, GameScene.lanePositions[0], -5f, 10f);
		bool braked = false;
		for (int i = 0; i < 60 * 4; i++)
		{
			Host.Step();
			Assert.False(fast.rect.Overlaps(slow.rect));
			// Braking is counted only while the fast car is slower than 60 but still faster than
			// the slow car with both stop lights on; on every frame their rects must not overlap.
			braked |= fast.speed > slow.speed && fast.speed < 60f && fast.stopsLeft.enabled && fast.stopsRight.enabled;
		}
		// Down to the slower car's speed, the stop lights go out again.
		Assert.True(braked);
		// By the end the fast car runs at 27 to 30 and the stop lights of both cars are off.
		Assert.InRange(fast.speed, 27f, 30f);
		Assert.False(fast.stopsLeft.enabled || slow.stopsLeft.enabled);

		Assert.False(behind.isActive);
		Assert.Contains(behind, traffic.usableAI);
		Assert.DoesNotContain(behind, traffic.activeAI);
		// The car placed 5 behind the player at speed 10 falls back until it is deactivated,
		// returned to the usable pool and parked at z -200.
		Assert.Equal(-200f, behind.transform.position.z);
		Fixture.noErrors();
	}

	[Fact]
	public void aCarThatWillSwitchLanesDoesSoWhenThePlayerIsWithin77()
	{
		CarController car = Race.startEmpty();
		AIController ai = Race.place(1, GameScene.lanePositions[1], 150f, 20f);
		ai.willSwitchLane = true;
		Host.SetKey(KeyCode.UpArrow, true);
		Assert.True(Race.until(() => ai.currentLaneIndex != 1, 20f));
		// The switch must start when the car's front, z plus halfLength, is 70 to 77 ahead of the
		// player; 3.1 seconds later it must sit on its new lane's x.
		Assert.InRange(ai.transform.position.z + ai.halfLength - car.getPosition().z, 70f, 77f);
		Host.Run(3.1f);
		Assert.Equal(GameScene.lanePositions[ai.currentLaneIndex], ai.transform.position.x, 1);
		Fixture.noErrors();
	}

	[Fact]
	public void freeRideTrafficFollowsTheFreeModeSpeedUnlikeOneWay()
	{
		foreach (GameType gameType in new[] { GameType.FREE_RIDE, GameType.SINGLEPLAYER })
		{
			Race.start(gameType: gameType);
			GameController.instance.freeModeSpeed = 1f;
			float top = GameController.carController.cachedCarData.upgradedMaxSpeed;
			// With freeModeSpeed 1, free ride traffic runs 50 to 10 below the top speed.
			float min = gameType == GameType.FREE_RIDE ? top - 50f : 10f + top / 5f;
			float max = gameType == GameType.FREE_RIDE ? top - 10f : 50f + top / 5f;
			HashSet<AIController> seen = new HashSet<AIController>();
			for (int i = 0; i < 60 * 8; i++)
			{
				Host.Step();
				foreach (AIController ai in TrafficController.instance.activeAI)
					if (seen.Add(ai))
						Assert.InRange(ai.speed, min - 5f, max);
			}
			Assert.True(seen.Count > 3);
			Fixture.noErrors();
		}
	}
}
