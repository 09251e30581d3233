/*
 * Drives the main menu scene through its controller singletons, calling button handlers directly
 * and stepping frames between them. openMenu is the shared entry: a fresh fixture, an optional
 * hook on the new player's data, the menu scenes registered, then one second of frames so the
 * scene's start-up work has run. The tests cover the garage car and camera, buying and downloading
 * a level, the popup and the store, and the sound volumes, and each ends by checking that no
 * exception was logged.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The main menu scene as the example builds it: garage, level and mode selection, popups,
/// store and menu sound.
/// </summary>
public class MenuTests
{
	/// <summary>
	/// A new player's main menu; before runs on the player's data before the scene loads.
	/// </summary>
	public static void openMenu(System.Action before = null)
	{
		Fixture.start();
		if (before != null)
			before();
		MenuRun.registerScenes();
		Application.LoadLevel(MenuScene.name);
		Host.Run(1f);
	}

	public static Button popupButton(int index)
	{
		// Buttons are taken in child order under the popup's container; the tests use 0 and 1 for
		// the popup's two choices.
		return PopupController.instance.buttonsContainer.GetComponentsInChildren<Button>()[index];
	}

	[Fact]
	public void garageShowsTheDressedCarAndItsHandlersMoveTheCamera()
	{
		CarData hatchback = null;
		openMenu(delegate
		{
			hatchback = ApplicationController.getCarWithModel("hatchback");
			hatchback.lastSelectedColor = hatchback.availableColors[1];
			hatchback.lastSelectedTire = hatchback.availableTires[2];
			ApplicationController.shouldForwardToStore = true;
		});
		// With shouldForwardToStore set, the menu must open the store at start and clear the flag.
		Assert.True(StoreController.instance.container.activeSelf);
		Assert.False(ApplicationController.shouldForwardToStore);
		Assert.True(MenuSoundController.instance.menuMusicSource.isPlaying);

		GarageController garage = GarageController.instance;
		CarController car = garage.carPosition.GetComponentInChildren<CarController>();
		Assert.Equal("hatchback", car.model);
		Assert.Equal(hatchback.availableColors[1].color, car.GetComponent<Renderer>().material.color);
		// The chosen third tire must appear as the offroad tire instance, named with Unity's
		// "(Clone)" suffix.
		Assert.Equal("tire_offroad(Clone)", car.tireContainers[0].GetChild(0).name);

		garage.buttonPreviousCarClicked();
		// Previous changes only the shown model; the saved selection stays hatchback.
		Assert.Equal("audi_r8", garage.shownCarModel);
		Assert.Equal("hatchback", DataController.instance.lastSelectedCarModel);

		// A one-finger drag orbits the camera in the garage, but not while the car list is dragged.
		GarageCameraController camera = GarageCameraController.instance;
		float yaw = camera.transform.eulerAngles.y;
		Host.SetTouches(new Touch { deltaPosition = new Vector2(40f, 0f) });
		// While the car list is being dragged, the 40-pixel touch delta must leave the yaw
		// unchanged; after scrollerEndDrag the same touch must turn the camera by 5 to 90 degrees.
		garage.scrollerBeginDrag();
		Host.Run(0.2f);
		Assert.Equal(yaw, camera.transform.eulerAngles.y, 3);
		garage.scrollerEndDrag();
		Host.Run(0.2f);
		Assert.InRange(Mathf.DeltaAngle(yaw, camera.transform.eulerAngles.y), 5f, 90f);
		// Clears the touches so later frames see no finger.
		Host.SetTouches();

		garage.buttonBottomMenuClicked();
		Host.Run(0.6f);
		// Successive bottom-menu clicks move the camera target to height 0.3 after the first and
		// 0.4 after the second.
		Assert.Equal(0.3f, camera.target.localPosition.y, 2);
		garage.buttonBottomMenuClicked();
		Host.Run(0.6f);
		Assert.Equal(0.4f, camera.target.localPosition.y, 2);

		garage.buttonPlayClicked();
		Host.Run(0.6f);
		// Play must lock the camera, pull it to a distance near 2.5 and open the level menu.
		Assert.False(camera.canMove);
		Assert.InRange(camera.distance, 2.48f, 2.6f);
		Assert.True(LevelMenuController.instance.containerGO.activeSelf);
		Fixture.noErrors();
	}

	[Fact]
	public void aLevelIsBoughtWithCoinsAndTheShortOfCoinsPopupLeadsToTheStore()
	{
		openMenu();
		DataController data = DataController.instance;
		GarageController.instance.buttonPlayClicked();
		LevelMenuController levels = LevelMenuController.instance;
		// With no level chosen yet, next is disabled.
		Assert.False(levels.nextButton.interactable);

		levels.buttonLevelClicked("desert");
		Assert.True(PopupController.instance.container.activeSelf);
		Assert.Equal(I2.Loc.ScriptLocalization.notenoughcoinsforitem, PopupController.instance.messageLabel.text);
		// Popup button 0 only closes the popup; button 1 closes it and opens the store.
		Host.Click(popupButton(0).gameObject);
		Assert.False(PopupController.instance.container.activeSelf);
		Host.Step();

		levels.buttonLevelClicked("desert");
		Host.Step();
		Host.Click(popupButton(1).gameObject);
		Assert.False(PopupController.instance.container.activeSelf);
		StoreController store = StoreController.instance;
		Assert.True(store.container.activeSelf);
		// Coin amounts show thousand separators and prices a currency sign.
		Assert.Equal("30,000", store.coinPacks[1].coinsLabel.text);
		Assert.Equal("$4.99", store.coinPacks[1].priceLabel.text);
		Assert.True(store.coinPacks[2].adFreeGO.activeSelf);

		// The store stand-in never reports the purchase complete.
		store.buttonBuyClicked("coins_small");
		Host.Run(0.5f);
		Assert.Equal(0, data.coins);
		store.buttonCloseClicked();

		// 6000 coins minus the 5000 level price leaves 1000, logged as a LEVELPURCHASE transaction
		// of -5000; the bought level then shows the download icon instead of the lock.
		data.addCoins(6000, DataController.CoinTransactionType.MINIGAME);
		levels.buttonLevelClicked("desert");
		Assert.Equal(1000, data.coins);
		Assert.Contains("\"type\":\"LEVELPURCHASE\",\"amount\":-5000", data.latestCointransactions);
		Assert.True(data.isLevelUnlocked("desert"));
		LevelData desert = levels.levelFromID("desert");
		Assert.False(desert.lockIcon.activeSelf);
		Assert.True(desert.downloadIcon.activeSelf);
		Fixture.noErrors();
	}

	[Fact]
	public void aStreamedLevelDownloadsAfterAFailedTryThenItsModeLoadsIt()
	{
		openMenu(delegate { DataController.instance.unlockLevel("desert"); });
		GarageController.instance.buttonPlayClicked();
		LevelMenuController levels = LevelMenuController.instance;
		LevelData desert = levels.levelFromID("desert");

		// Nothing answers at the fixture's server address.
		levels.buttonLevelClicked("desert");
		// Waits until the failed request ends in an error popup; afterwards no downloader is left
		// and mode select stays hidden.
		Fixture.until(() => PopupController.instance.container.activeSelf);
		Assert.StartsWith(I2.Loc.ScriptLocalization.leveldownloaderror, PopupController.instance.messageLabel.text);
		Assert.Null(desert.downloader);
		Assert.False(ModeSelectController.instance.container.activeSelf);

		using GameServer server = MenuRun.startServer();
		// Once the server runs, the level's download URL uses https.
		Assert.StartsWith("https://", levels.levelDownloadUrl("desert"));
		levels.buttonLevelClicked("desert");
		// A second click while the bundle downloads leaves the selection to the first.
		levels.buttonLevelClicked("desert");
		// Mode select opens only when the download has finished, not on the click.
		Assert.False(ModeSelectController.instance.container.activeSelf);
		Fixture.until(() => ModeSelectController.instance.container.activeSelf);
		Assert.True(desert.isDownloaded);
		Assert.False(desert.downloadIcon.activeSelf);
		Assert.Equal("desert", ApplicationController.selectedLevel);
		Assert.Equal("desert", DataController.instance.lastSelectedLevel);

		ModeSelectController.instance.buttonBackClicked();
		// Back from mode select enables next, which selects the last level again even after
		// selectedLevel was cleared.
		Assert.True(levels.nextButton.interactable);
		ApplicationController.selectedLevel = null;
		levels.buttonNextClicked();
		Assert.Equal("desert", ApplicationController.selectedLevel);

		// Two-way must set single-player with two lanes and load the desert scene, which holds a
		// GameController.
		ModeSelectController.instance.buttonTwoWayClicked();
		Assert.Equal(GameType.SINGLEPLAYER, ApplicationController.gameType);
		Assert.Equal(LaneType.TWOLANES, ApplicationController.laneType);
		Assert.Equal("desert", Application.loadedLevelName);
		Assert.NotNull(Object.FindObjectOfType<GameController>());
		Fixture.noErrors();
	}

	[Fact]
	public void volumeChangesReachTheMenuSources()
	{
		openMenu();
		MenuSoundController sound = MenuSoundController.instance;
		// Volumes set on DataController must reach the sources without a reload: 0.25 on both
		// music sources and 0.5 on every pooled effect source.
		DataController.instance.musicVolume = 0.25f;
		DataController.instance.sfxVolume = 0.5f;
		Assert.Equal(0.25f, sound.menuMusicSource.volume);
		Assert.Equal(0.25f, sound.miniGameMusicSource.volume);
		AudioSource[] effects = sound.pool.SelectMany(pool => pool.sources).ToArray();
		Assert.NotEmpty(effects);
		Assert.All(effects, source => Assert.Equal(0.5f, source.volume));

		// The wheel music fades out, and comes back at the saved volume.
		MenuSoundController.startMiniGameMusic();
		MenuSoundController.stopMiniGameMusic(true);
		// 1.1 seconds outlasts the fade, after which the source is stopped.
		Host.Run(1.1f);
		Assert.False(sound.miniGameMusicSource.isPlaying);
		MenuSoundController.startMiniGameMusic();
		Assert.Equal(0.25f, sound.miniGameMusicSource.volume);

		// Started again while it fades, it plays on at the saved volume.
		MenuSoundController.stopMiniGameMusic(true);
		Host.Run(0.5f);
		MenuSoundController.startMiniGameMusic();
		// Restarting halfway through the fade must leave the music playing at the saved volume
		// after the fade would have ended.
		Host.Run(1f);
		Assert.True(sound.miniGameMusicSource.isPlaying);
		Assert.Equal(0.25f, sound.miniGameMusicSource.volume);
		Fixture.noErrors();
	}
}
