// The engine's part: starts the game from its boot scene and runs it until the main menu is up
// and the settings sync has answered.
//   dotnet run --project example -- boot
using System;
using UnityEngine;

public static class BootRun
{
	public static int run()
	{
		boot();
		SyncedData settings = ApplicationController.instance.syncedData;
		Console.WriteLine("main menu up: {0}", Application.loadedLevelName);
		Console.WriteLine("synced settings: rooms {0}, skus {1}, invite link {2} (count {3}), country {4}, versionCode {5}",
			settings.gameTypes == null ? "none" : string.Join(", ", settings.gameTypes.ConvertAll(room => string.Format("{0} (bet {1}, distance {2}, points {3})", room.Name, room.Bet, room.TargetDistance, room.TargetPoint))),
			settings.skus == null ? "none" : string.Join(", ", settings.skus),
			settings.campaignAudiR8Link, settings.campaignAudiR8Count, settings.countryName, settings.versionCode);
		Console.WriteLine("user id {0}, pass {1}", DataController.instance.user_id, DataController.instance.pass == "" ? "none" : "set");
		return report();
	}

	/// <summary>
	/// Loads the boot scene and steps frames until the main menu is up and the requests started so
	/// far (the settings sync among them) have answered.
	/// </summary>
	public static void boot()
	{
		Catalogue.registerPrefabs();
		Host.RegisterScene(BootScene.name, BootScene.build);
		Host.RegisterScene(MenuScene.name, MenuScene.build);
		Application.LoadLevel(BootScene.name);
		ApplicationController userData = null;
		for (int i = 0; i < 600 && Application.loadedLevelName != MenuScene.name; i++)
		{
			Host.Step();
			if (userData == null)
				userData = UnityEngine.Object.FindObjectOfType<ApplicationController>();
		}
		for (int i = 0; i < 10; i++)
		{
			Host.WaitForDownloads(10f);
			Host.Step();
		}
		Console.WriteLine("user data object kept across the load: {0}", userData != null && userData == ApplicationController.instance);
	}

	public static int report()
	{
		foreach (Exception e in Host.Exceptions)
			Console.Error.WriteLine(e);
		return Host.Exceptions.Count == 0 ? 0 : 1;
	}
}
