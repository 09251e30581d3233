using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// A single-player run in the race scene as the example builds it, stepped frame by frame.
/// </summary>
public static class Race
{
	public static void start(LaneType laneType = LaneType.ONEWAY, string model = null, GameType gameType = GameType.SINGLEPLAYER)
	{
		Fixture.start();
		if (model != null)
			DataController.instance.lastSelectedCarModel = model;
		ApplicationController.gameType = gameType;
		ApplicationController.laneType = laneType;
		UnityEngine.Random.seed = 7;
		Host.RegisterScene("highway", GameScene.build);
		Application.LoadLevel("highway");
	}

	/// <summary>
	/// Starts a run with no traffic spawning and steps through the countdown.
	/// </summary>
	public static CarController startEmpty(LaneType laneType = LaneType.ONEWAY, string model = null)
	{
		start(laneType, model);
		Host.Step();
		TrafficController.instance.enabled = false;
		until(() => GameController.gameStatus == GameStatus.INGAME, 4f);
		return GameController.carController;
	}

	/// <summary>
	/// Steps frames until the condition holds or the time runs out; says whether it holds.
	/// </summary>
	public static bool until(Func<bool> condition, float seconds)
	{
		for (float t = 0f; t < seconds && !condition(); t += 1f / 60f)
			Host.Step();
		return condition();
	}

	/// <summary>
	/// Takes a traffic car from the pool and puts it on the road relative to the player's car.
	/// </summary>
	public static AIController place(int lane, float x, float ahead, float speed, bool sameDirection = true)
	{
		TrafficController traffic = TrafficController.instance;
		AIController ai = traffic.usableAI[0];
		traffic.usableAI.Remove(ai);
		traffic.activeAI.Add(ai);
		ai.currentLaneIndex = lane;
		ai.transform.position = new Vector3(x, 0f, GameController.carController.getPosition().z + ahead);
		ai.setSameDirection(sameDirection);
		ai.speed = speed;
		typeof(TrafficController).GetMethod("resetAI", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(traffic, new object[] { ai });
		ai.isActive = true;
		return ai;
	}

	public static int gear(CarController car)
	{
		return (int)typeof(CarController).GetField("currentGear", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(car);
	}
}
