/*
 * Checks the boot scene and the settings sync against a TestServer built from a settings file on
 * disk. serverSkus rewrites that file between syncs, sync runs one SyncWithWeb through to its
 * answer, and eventsDuring subscribes to six static change events only for the length of one
 * action, so a test can see which events a sync raised and in what order. Each test starts a fresh
 * fixture, so the saved prefs and the cached settings begin in a new folder.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;
using CodeStage.AntiCheat.ObscuredTypes;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

/// <summary>
/// The boot scene and the settings sync, against the game-server stand-in.
/// </summary>
public class SyncTests
{
	static SyncedData settings { get { return ApplicationController.instance.syncedData; } }

	/// <summary>
	/// Runs one sync through to its answer.
	/// </summary>
	static void sync()
	{
		settings.SyncWithWeb(SyncType.ALL);
		Host.WaitForDownloads();
		// WaitForDownloads lets the request finish in real time, and the extra step hands its
		// answer to the game.
		Host.Step();
	}

	static void serverSkus(params string[] skus)
	{
		// Comments in the file are skipped on parsing; only the skus entry is replaced before the
		// file is written back.
		JsonNode json = JsonNode.Parse(File.ReadAllText(TestServer.settingsPath), null, new System.Text.Json.JsonDocumentOptions { CommentHandling = System.Text.Json.JsonCommentHandling.Skip });
		JsonArray list = new JsonArray();
		foreach (string sku in skus)
			list.Add(sku);
		json["skus"] = list;
		File.WriteAllText(TestServer.settingsPath, json.ToJsonString());
	}

	/// <summary>
	/// Lists every settings event raised while the action runs, in order.
	/// </summary>
	static List<string> eventsDuring(System.Action action)
	{
		List<string> raised = new List<string>();
		SyncedData.skusChangedHandler skus = delegate { raised.Add("skus"); };
		SyncedData.offersChangedHandler offers = delegate { raised.Add("offers"); };
		SyncedData.exitAppsChangedHandler exitApps = delegate { raised.Add("exitApps"); };
		SyncedData.campaignsChangedHandler campaigns = delegate { raised.Add("campaigns"); };
		SyncedData.videoSettingsChangedHandler videos = delegate { raised.Add("videos"); };
		SyncedData.userIDChangedHandler user = delegate { raised.Add("userID"); };
		SyncedData.skusChanged += skus;
		SyncedData.offersChanged += offers;
		SyncedData.exitAppsChanged += exitApps;
		SyncedData.campaignsChanged += campaigns;
		SyncedData.videoSettingsChanged += videos;
		SyncedData.userIDChanged += user;
		// The handlers are removed in finally, so a failing action leaves no subscriber on the
		// static events.
		try
		{
			action();
		}
		finally
		{
			SyncedData.skusChanged -= skus;
			SyncedData.offersChanged -= offers;
			SyncedData.exitAppsChanged -= exitApps;
			SyncedData.campaignsChanged -= campaigns;
			SyncedData.videoSettingsChanged -= videos;
			SyncedData.userIDChanged -= user;
		}
		return raised;
	}

	[Fact]
	public void firstSyncStoresTheUserAndMergesTheSettings()
	{
		Fixture.start();
		using (TestServer.start())
		{
			// The first sync must raise userID, store a password and merge the server settings:
			// two rooms, five skus and the invite link, with the settings cached in ObscuredPrefs.
			List<string> raised = eventsDuring(() => Fixture.until(() => DataController.instance.user_id > 0));

			Assert.Contains("userID", raised);
			Assert.NotEqual("", DataController.instance.pass);
			Assert.Equal(new List<string> { "Sprint", "Score" }, settings.gameTypes.ConvertAll(room => room.Name));
			Assert.Equal(1, settings.gameTypes[0].TargetDistance);
			Assert.Equal(5, settings.skus.Count);
			Assert.Equal("http://game-server.example/invite", settings.campaignAudiR8Link);
			Assert.Contains("\"Sprint\"", ObscuredPrefs.GetString("settings"));
			Fixture.noErrors();
		}
	}

	[Fact]
	public void laterSyncsFireEachChangedSettingsEventOnceAndOnlyOnARealChange()
	{
		Fixture.start();
		using (TestServer.start())
		{
			Fixture.until(() => DataController.instance.user_id > 0);
			int userID = DataController.instance.user_id;
			serverSkus("coins_small", "coins_huge");

			// Changing skus on the server raises only the skus event; a second sync with nothing
			// changed raises none and keeps the user id.
			Assert.Equal(new[] { "skus" }, eventsDuring(sync));
			Assert.Equal(new List<string> { "coins_small", "coins_huge" }, settings.skus);
			Assert.Contains("coins_huge", ObscuredPrefs.GetString("settings"));
			Assert.Empty(eventsDuring(sync));
			Assert.Equal(userID, DataController.instance.user_id);
			Fixture.noErrors();
		}
	}

	[Fact]
	public void aCachedCopyIsAppliedWithoutEventsAndAnOlderOneIsDropped()
	{
		foreach (int version in new[] { Constants.versionCode, Constants.versionCode - 1 })
		{
			// Nothing answers at the Fixture's server address, so only the cache counts.
			Fixture.start();
			// The cached copy is tagged with a versionCode: the current code must be applied
			// without events, while one less must be dropped and cleared from the prefs.
			ObscuredPrefs.SetString("settings", JsonConvert.SerializeObject(new SyncedData { skus = new List<string> { "cached" }, versionCode = version }));
			List<string> raised = eventsDuring(() => { Host.Step(); Host.WaitForDownloads(); Host.Step(); });

			bool current = version == Constants.versionCode;
			Assert.Empty(raised);
			Assert.Equal(current ? new List<string> { "cached" } : null, settings.skus);
			Assert.Equal(current, ObscuredPrefs.GetString("settings") != "");
			Fixture.noErrors();
		}
	}

	[Fact]
	public void aFailedSyncChangesNothingAndTheNextSyncStillRuns()
	{
		Fixture.start();
		GameServer server = TestServer.start();
		Fixture.until(() => DataController.instance.user_id > 0);
		int userID = DataController.instance.user_id;
		string pass = DataController.instance.pass;
		// With the server stopped the next sync fails, leaving five skus and the same user id and
		// password.
		server.Stop();
		serverSkus("coins_huge");

		Assert.Empty(eventsDuring(sync));
		Assert.Equal(5, settings.skus.Count);
		Assert.Equal(userID, DataController.instance.user_id);
		Assert.Equal(pass, DataController.instance.pass);

		// A new server on the same port and settings file, now listing coins_huge, must let the
		// next sync through and raise skus once.
		using (server = new GameServer(server.Port, TestServer.settingsPath))
		{
			server.Start();
			Assert.Equal(new[] { "skus" }, eventsDuring(sync));
		}
		Assert.Equal(new List<string> { "coins_huge" }, settings.skus);
		Assert.Equal(userID, DataController.instance.user_id);
		Fixture.noErrors();
	}

	[Fact]
	public void bootReachesTheMainMenuWithTheUserDataKept()
	{
		// Passing false skips creating the user data, so the boot scene has to create it.
		Fixture.start(false);
		using (TestServer.start())
		{
			Host.RegisterScene(BootScene.name, BootScene.build);
			Host.RegisterScene(MenuScene.name, MenuScene.build);
			MultiplayerConnection.isInGame = true;
			Application.LoadLevel(BootScene.name);
			Host.Run(0.9f);
			// After 0.9 seconds the boot scene must not yet have created an ApplicationController.
			Assert.Null(Object.FindObjectOfType<ApplicationController>());

			Fixture.until(() => Application.loadedLevelName == MenuScene.name && DataController.instance.user_id > 0);
			Assert.Null(Object.FindObjectOfType<LoaderController>());
			// Booting must leave one UserData object that carries both ApplicationController and
			// DataController, remove the loader, and clear the isInGame flag set above.
			Assert.Equal("UserData(Clone)", ApplicationController.instance.name);
			Assert.Same(ApplicationController.instance.gameObject, DataController.instance.gameObject);
			Assert.NotNull(MultiplayerConnection.Instance);
			Assert.NotNull(MenuController.instance);
			Assert.False(MultiplayerConnection.isInGame);
			Assert.Equal(2, settings.gameTypes.Count);
			Fixture.noErrors();
		}
	}
}
