using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh start for each test: an empty engine, PlayerPrefs in a new temporary folder, the
/// prefabs registered, and the user data object created as the loader creates it.
/// </summary>
public static class Fixture
{
	public static void start(bool withUserData = true)
	{
		string folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", folder);
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:9");
		Host.Reset();
		Catalogue.registerPrefabs();
		if (withUserData)
			Catalogue.createUserData();
	}

	/// <summary>
	/// Steps frames until the condition holds, letting web requests finish in real time.
	/// </summary>
	public static void until(Func<bool> condition, float maxSeconds = 30f)
	{
		for (float t = 0f; t < maxSeconds && !condition(); t += 1f / 60f)
		{
			Host.WaitForDownloads(5f);
			Host.Step();
		}
		Assert.True(condition(), "condition not reached");
	}

	public static void noErrors()
	{
		Assert.Empty(Host.Exceptions);
	}
}
