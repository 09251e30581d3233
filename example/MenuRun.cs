// The engine's part for the menu modes: the main menu scene beside the game-server stand-in,
// tapped through as a player would.
//   dotnet run --project example -- menu|wheel|invite
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each mode starts the server, launches, calls the menu controllers' handlers the way taps would,
/// prints what the screens show, and returns 1 if any launch collected an exception.
/// </summary>
public static class MenuRun
{
	/// <summary>
	/// Running count of exceptions, added to by report before each relaunch and at finish; any
	/// nonzero total makes the mode return 1.
	/// </summary>
	static int errors;

	/// <summary>
	/// Starts the game-server stand-in on a free port and points the game at it; a new player's
	/// data folder unless GAME_DATA_PATH names one.
	/// </summary>
	public static GameServer startServer(string settingsPath = null)
	{
		// Only a missing or empty GAME_DATA_PATH is replaced, with a new temp folder named by a
		// GUID, so by default each run starts with no saved player.
		if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_DATA_PATH")))
			Environment.SetEnvironmentVariable("GAME_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-data-" + Guid.NewGuid().ToString("N")));
		// Port 0 lets the system pick a free port. The number is read from the bound endpoint, and
		// the probe is released so GameServer can bind to it.
		int port = freePort();
		GameServer server = new GameServer(port, settingsPath);
		server.Start();
		// The game reads the server's address from this variable, so it is set only after the
		// server has started.
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + port);
		return server;
	}

	public static int freePort()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}

	/// <summary>
	/// A launch: the user data object as the loader creates it, then the main menu.
	/// </summary>
	public static void launch()
	{
		// Counts the previous launch's exceptions before Host.Reset, which comes next.
		report();
		Host.Reset();
		// After the reset, prefabs are registered, then the kept user data object is created, then
		// scenes are registered, and only then is the menu loaded.
		Catalogue.registerPrefabs();
		Catalogue.createUserData();
		registerScenes();
		Application.LoadLevel(MenuScene.name);
		settle(1f);
	}

	/// <summary>
	/// The main menu and the level scenes; "desert" comes as a downloaded bundle.
	/// </summary>
	public static void registerScenes()
	{
		Host.RegisterScene(MenuScene.name, MenuScene.build);
		Host.RegisterScene("highway", GameScene.build);
		Host.RegisterScene("desert", GameScene.build, streamed: true);
	}

	/// <summary>
	/// Runs frames for the given game time, letting web requests finish.
	/// </summary>
	public static void settle(float seconds)
	{
		// Steps in 1/60 s increments, so settle(1f) runs about 60 frames; before each frame it
		// waits up to 5 s for downloads.
		for (float t = 0f; t < seconds; t += 1f / 60f)
		{
			Host.WaitForDownloads(5f);
			Host.Step();
		}
	}

	static Button[] popupButtons()
	{
		// The popup's current buttons are whatever Button components sit under buttonsContainer,
		// in child order.
		return PopupController.instance.buttonsContainer.GetComponentsInChildren<Button>();
	}

	static void printPopup()
	{
		PopupController popup = PopupController.instance;
		string buttons = "";
		// Each button's child Text is appended as " [label]", in the same order popupButtons
		// returns them.
		foreach (Button button in popupButtons())
			buttons += " [" + button.GetComponentInChildren<Text>().text + "]";
		Console.WriteLine("  popup: {0}: {1}{2}", popup.titleLabel.text, popup.messageLabel.text, buttons);
	}

	static void report()
	{
		foreach (Exception e in Host.Exceptions)
			Console.Error.WriteLine(e);
		errors += Host.Exceptions.Count;
	}

	static int finish(GameServer server)
	{
		server.Stop();
		report();
		return errors == 0 ? 0 : 1;
	}

	static string balance()
	{
		DataController data = DataController.instance;
		// The ticket count is printed both from DataController and from the wheel's label, so any
		// mismatch between the two shows up.
		return string.Format("tickets {0} (label {1}), coins {2}", data.tickets, MiniGameController.instance.ticketCountLabel.text, data.coins);
	}

	public static int menu()
	{
		GameServer server = startServer();
		launch();
		DataController data = DataController.instance;
		GarageController garage = GarageController.instance;
		Transform camera = GarageCameraController.instance.transform;
		Console.WriteLine("main menu: garage shows {0}, coins {1}, camera at {2}", garage.shownCarModel, SharedMenusController.instance.coinLabel.text, camera.position);

		garage.buttonNextCarClicked();
		settle(1f);
		// Whether the shown car is owned and which car stays selected are printed separately,
		// because showing a car does not have to select it.
		Console.WriteLine("next car: garage shows {0} (owned {1}), selected car {2}", garage.shownCarModel, ApplicationController.getCarWithModel(garage.shownCarModel).isPurchased, data.lastSelectedCarModel);

		garage.buttonPlayClicked();
		settle(1f);
		LevelMenuController levels = LevelMenuController.instance;
		Console.WriteLine("play: level screen {0}, next button enabled {1}, camera at {2}", levels.containerGO.activeSelf, levels.nextButton.interactable, camera.position);
		foreach (LevelData level in levels.levels)
			Console.WriteLine("  level {0}: released {1}, unlocked {2}, downloaded {3}, price {4}", level.id, level.isReleased, level.isUnlocked, level.isDownloaded, level.price);

		Console.WriteLine("tap desert with {0} coins:", data.coins);
		// Desert costs 5000 in MenuScene, and the coin count is printed just before the tap. The
		// second popup button (index 1) is clicked, and after one frame the store's state is
		// printed.
		levels.buttonLevelClicked("desert");
		printPopup();
		Host.Click(popupButtons()[1].gameObject);
		Host.Step();
		StoreController store = StoreController.instance;
		Console.WriteLine("popup's store button: store open {0}", store.container.activeSelf);
		foreach (CoinPack pack in store.coinPacks)
			Console.WriteLine("  pack {0}: {1} coins for {2}{3}{4}", pack.sku, pack.coinsLabel.text, pack.priceLabel.text,
				pack.discountGO.activeSelf ? ", discount " + pack.discountLabel.text : "", pack.adFreeGO.activeSelf ? ", ad-free" : "");
		// Coins are printed half a second after the buy, so the output shows whether the purchase
		// changed them.
		store.buttonBuyClicked("coins_small");
		settle(0.5f);
		Console.WriteLine("  buy coins_small: the store stand-in leaves it unpaid, coins {0}", data.coins);
		store.buttonCloseClicked();

		// A new player goes on with the free first level.
		LevelData highway = levels.levelFromID("highway");
		// Two taps are made: the first is printed with its unlock state and price (0 in
		// MenuScene), and the second is followed by the selected level and whether mode select
		// opened.
		levels.buttonLevelClicked("highway");
		Console.WriteLine("tap highway: unlocked {0} for {1} coins, coins {2}", highway.isUnlocked, highway.price, data.coins);
		levels.buttonLevelClicked("highway");
		settle(0.5f);
		Console.WriteLine("tap highway again: selected {0}, mode select open {1}", ApplicationController.selectedLevel, ModeSelectController.instance.container.activeSelf);

		ModeSelectController.instance.buttonOneWayClicked();
		// Three seconds of frames let the race scene load and run before the player car's speed
		// and the game status are read.
		settle(3f);
		Console.WriteLine("one way: scene {0}, {1} {2}, player {3} at {4:0.0} km/h, status {5}", Application.loadedLevelName,
			ApplicationController.gameType, ApplicationController.laneType, GameController.carController.model, GameController.carController.currentSpeed, GameController.gameStatus);
		return finish(server);
	}

	public static int wheel()
	{
		GameServer server = startServer();
		launch();
		MiniGameController miniGame = MiniGameController.instance;
		miniGame.display();
		Host.Step();
		Console.WriteLine("wheel open: {0}, wheel music {1}, menu music {2}", balance(), MenuSoundController.instance.miniGameMusicSource.isPlaying, MenuSoundController.instance.menuMusicSource.isPlaying);

		// A swipe to the left drags the strip; past 100 units it would spin.
		Host.SetMouse(new Vector3(900f, 360f, 0f), true);
		Host.Step();
		// Moves 20 units left per frame from 880 toward 500 and stops early if the wheel reports
		// busy. The release at 500 ends a drag 400 units from the 900 press.
		for (int x = 880; x >= 500 && !miniGame.isBusy; x -= 20)
		{
			Host.SetMouse(new Vector3(x, 360f, 0f), true);
			Host.Step();
		}
		Host.SetMouse(new Vector3(500f, 360f, 0f), false);
		Host.Step();
		Console.WriteLine("swipe with no ticket: spinning {0}, strip at {1}", miniGame.isBusy, miniGame.pieces.anchoredPosition.x);
		printPopup();
		miniGame.buttonBuyTicketsClicked();
		foreach (TicketPack pack in TicketStoreController.instance.ticketPacks)
			Console.WriteLine("  ticket store: {0} tickets for {1}", pack.countLabel.text, pack.priceLabel.text);
		TicketStoreController.instance.buttonBuyClicked("tickets_small");
		settle(0.5f);
		Console.WriteLine("  buy tickets_small: the store stand-in leaves it unpaid, {0}", balance());
		return finish(server);
	}

	public static int invite()
	{
		// A per-run copy of settings.json from the program folder, with the invite count changed
		// from 0 to 1. Replace only matches the exact text with that spacing, so a template
		// written differently is copied unchanged.
		string settings = Path.Combine(Path.GetTempPath(), "invite-settings-" + Guid.NewGuid().ToString("N") + ".json");
		string template = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "settings.json"));
		File.WriteAllText(settings, template.Replace("\"campaignAudiR8Count\": 0", "\"campaignAudiR8Count\": 1"));
		GameServer server = startServer(settings);
		launch();
		InviteController invite = InviteController.instance;
		InviteController.display();
		settle(1.5f);
		string keys = "";
		// The three key images are built with fillAmount 0, so this shows what the invite screen
		// set them to.
		foreach (Image key in invite.keyOn)
			keys += " " + key.fillAmount;
		Console.WriteLine("invite screen: open {0}, link {1}, keys{2}, e-mail icon {3}", InviteController.isOpen, invite.linkText.text, keys, invite.appIcons[0].gameObject.activeSelf);

		// Relaunches with counts 3 and then 4 written into the same file. If a popup is open after
		// a launch, it is answered with its first button.
		for (int count = 3; count <= 4; count++)
		{
			// Each rewrite starts from the template, so only the count differs between runs.
			File.WriteAllText(settings, template.Replace("\"campaignAudiR8Count\": 0", "\"campaignAudiR8Count\": " + count));
			Console.WriteLine("server's invite count now {0}; next launch:", count);
			launch();
			Console.WriteLine("  audi_r8 owned {0}, popup open {1}", ApplicationController.getCarWithModel("audi_r8").isPurchased, PopupController.instance.container.activeSelf);
			if (PopupController.instance.container.activeSelf)
			{
				printPopup();
				Host.Click(popupButtons()[0].gameObject);
				settle(0.5f);
				Console.WriteLine("  OK: garage shows {0}", GarageController.instance.shownCarModel);
			}
		}
		File.Delete(settings);
		return finish(server);
	}
}
