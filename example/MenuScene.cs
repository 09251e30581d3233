// The engine's part: the objects of the main menu scene, as the scene file would hold them:
// the garage with its camera, the shared menus, popups, stores, level and mode selection, the
// daily wheel and the invite screen.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the main menu scene in code. The UI screens are made under one canvas with Build.fill,
/// then most of them are hidden; parts fill puts beside a container are moved into it first.
/// </summary>
public static class MenuScene
{
	/// <summary>
	/// The scene name that BootRun and MenuRun pass to Application.LoadLevel and to
	/// Host.RegisterScene.
	/// </summary>
	public const string name = "mainmenu";

	/// <summary>
	/// The levels on the level screen: one in the game, one downloaded as a bundle, one not out yet.
	/// </summary>
	public static readonly string[] levels = { "highway", "desert", "snow" };

	public static void build()
	{
		// MenuCamera is handed to MenuController. GarageCamera carries the MainCamera tag and the
		// orbit settings.
		Camera menuCamera = Build.add<Camera>("MenuCamera");
		GameObject garageCameraGO = Build.obj("GarageCamera");
		garageCameraGO.tag = "MainCamera";
		garageCameraGO.AddComponent<Camera>();
		GarageCameraController garageCamera = garageCameraGO.AddComponent<GarageCameraController>();
		garageCamera.target = Build.obj("cameraTarget").transform;
		garageCamera.minDistance = 3.6f;
		garageCamera.maxDistance = 6f;
		// Both distances start at 5, inside the 3.6 to 6 range set just above.
		garageCamera.distance = garageCamera.targetDistance = 5f;
		garageCamera.dampening = new Vector2(5f, 5f);
		garageCamera.cursorSpeed = Vector3.one;

		MenuSoundController sound = Build.add<MenuSoundController>("MenuSound");
		sound.menuMusicSource = Build.add<AudioSource>("menuMusic", sound.transform);
		sound.miniGameMusicSource = Build.add<AudioSource>("miniGameMusic", sound.transform);
		// One pool per menu sound type; the wheel tick gets four clips and most other types one.
		sound.pool = new[]
		{
			Build.pool(AudioType.UI_CLICK, 2), Build.pool(AudioType.UI_PURCHASE, 1), Build.pool(AudioType.UI_MINIGAMETICK, 4),
			Build.pool(AudioType.COIN_COUNTING_LONG, 1), Build.pool(AudioType.MULTIPLAYER_WIN, 1), Build.pool(AudioType.MULTIPLAYER_LOSE, 1)
		};

		Build.add<PlateRenderer>("PlateRenderer");
		Build.add<MenuController>("MenuController").menuCamera = menuCamera;

		// The canvas sits in front of the menu camera, one unit per screen pixel.
		RectTransform canvas = Build.ui("Canvas");
		canvas.gameObject.AddComponent<Canvas>();
		// At scale 0.002, a UI element 1000 units wide spans 2 world units, 1.247 units in front
		// of the origin.
		canvas.position = new Vector3(0f, 0f, 1.247f);
		canvas.localScale = Vector3.one * 0.002f;

		GarageController garage = Build.fill(Build.ui("Garage", canvas).gameObject.AddComponent<GarageController>());
		// carPosition is made at the scene root, not under the canvas like the garage's other
		// fields.
		garage.carPosition = Build.obj("carPosition").transform;

		SharedMenusController shared = Build.fill(Build.ui("SharedMenus", canvas).gameObject.AddComponent<SharedMenusController>());
		Build.inactive(shared.centerBG);
		Build.inactive(shared.miniGameBG);
		// The centre and wheel backgrounds and the sign-in button start hidden; the shared menus'
		// other fields stay active.
		Build.inactive(shared.signInButton);

		buildLevelMenu(canvas);
		Build.inactive(Build.fill(Build.ui("ModeSelect", canvas).gameObject.AddComponent<ModeSelectController>()).container);
		buildStores(canvas);
		buildMiniGame(canvas);
		buildInvite(canvas);
		// The popup is built after the other screens, so it comes later among the canvas's
		// children and Unity draws it on top of them.
		buildPopup(canvas);
		Build.inactive(Build.fill(Build.ui("Loading", canvas).gameObject.AddComponent<LoadingController>()).container);
	}

	static void buildLevelMenu(RectTransform canvas)
	{
		LevelMenuController levelMenu = Build.fill(Build.ui("LevelMenu", canvas).gameObject.AddComponent<LevelMenuController>());
		levelMenu.desaturatedLevelMaterial = new Material(Shader.Find("UI/Desaturated"));
		// The shadow is added to the Text that fill created for nextButtonText.
		levelMenu.nextButtonTextShadow = levelMenu.nextButtonText.gameObject.AddComponent<Shadow>();
		levelMenu.levels = new LevelData[levels.Length];
		for (int i = 0; i < levels.Length; i++)
		{
			// Each level gets a container named by its id under the level screen's container.
			RectTransform container = Build.ui(levels[i], levelMenu.containerGO.transform);
			foreach (string child in new[] { "lockIcon", "downloadIcon", "development" })
				Build.inactive(Build.ui(child, container).gameObject);
			Build.inactive(Build.ui("downloadProgress", container).gameObject.AddComponent<Image>().gameObject);
			Build.inactive(Build.ui("downloadLabel", container).gameObject.AddComponent<Text>().gameObject);
			RectTransform lockInfo = Build.ui("lockInfo", container);
			Build.ui("price", lockInfo).gameObject.AddComponent<Text>();
			Build.inactive(lockInfo.gameObject);
			Build.ui("img", container).gameObject.AddComponent<RawImage>();
			// The index sets the flags. highway (0) is free and released; desert (1) is streamed,
			// released and costs 5000; snow (2) costs 5000 and is not released.
			levelMenu.levels[i] = new LevelData
			{
				id = levels[i],
				containerGO = container.gameObject,
				streamed = i == 1,
				price = i == 0 ? 0 : 5000,
				isReleased = i < 2,
				selectedBG = Build.ui("selectedBG", container).gameObject.AddComponent<Image>()
			};
		}
		Build.inactive(levelMenu.containerGO);
	}

	static void buildStores(RectTransform canvas)
	{
		// One container per pack from Catalogue.store(), named by its sku. fillRecord creates the
		// CoinPack's empty object fields as children of that container.
		StoreController store = Build.fill(Build.ui("Store", canvas).gameObject.AddComponent<StoreController>());
		List<CoinPackData> coinPacks = Catalogue.store().coinPacks;
		store.coinPacks = new CoinPack[coinPacks.Count];
		for (int i = 0; i < coinPacks.Count; i++)
		{
			RectTransform container = Build.ui(coinPacks[i].sku, store.container.transform);
			store.coinPacks[i] = Build.fillRecord(new CoinPack { sku = coinPacks[i].sku, container = container.gameObject }, container);
		}
		Build.inactive(store.container);

		TicketStoreController ticketStore = Build.fill(Build.ui("TicketStore", canvas).gameObject.AddComponent<TicketStoreController>());
		// Catalogue.store() builds a new StoreData, so this call returns ticket packs equal to
		// those of the call above, not the same objects.
		List<TicketPackData> ticketPacks = Catalogue.store().ticketPacks;
		ticketStore.ticketPacks = new TicketPack[ticketPacks.Count];
		for (int i = 0; i < ticketPacks.Count; i++)
		{
			RectTransform container = Build.ui(ticketPacks[i].id, ticketStore.container.transform);
			ticketStore.ticketPacks[i] = Build.fillRecord(new TicketPack { id = ticketPacks[i].id, container = container.gameObject }, container);
		}
		Build.inactive(ticketStore.container);
	}

	/// <summary>
	/// The wheel's strip: coins, tickets, a car and tires, each piece 234.3 wide.
	/// </summary>
	static void buildMiniGame(RectTransform canvas)
	{
		MiniGameController miniGame = Build.fill(Build.ui("MiniGame", canvas).gameObject.AddComponent<MiniGameController>());
		// The coin pieces point at the coin-rain objects and the car piece at the confetti object,
		// all of which fill created on the previous line. realCount is 6, 3, 4, 2 and 1 in order.
		miniGame.pieceDatas = new[]
		{
			new MiniGamePieceData { type = MiniGamePieceType.COIN, amount = 500, realCount = 6, waitDuration = 3f, particleGO = miniGame.coinRain3Seconds },
			new MiniGamePieceData { type = MiniGamePieceType.COIN, amount = 2000, realCount = 3, waitDuration = 7f, particleGO = miniGame.coinRain7Seconds },
			new MiniGamePieceData { type = MiniGamePieceType.TICKET, amount = 1, realCount = 4 },
			new MiniGamePieceData { type = MiniGamePieceType.TIRE, amount = 1, realCount = 2 },
			new MiniGamePieceData { type = MiniGamePieceType.CAR, amount = 1, realCount = 1, particleGO = miniGame.confettiRain2Seconds }
		};
		for (int i = 0; i < miniGame.pieceDatas.Length; i++)
		{
			MiniGamePiece piece = Build.fill(Build.ui("piece" + i, miniGame.pieces).gameObject.AddComponent<MiniGamePiece>());
			piece.data = miniGame.pieceDatas[i];
			// Pieces are laid out 234.3 apart from 0, so piece 4 sits at 937.2, and totalLength
			// below is 5 × 234.3 = 1171.5.
			piece.transform.localPosition = new Vector3(i * 234.3f, 0f, 0f);
			Build.inactive(piece.collectButton);
			Build.inactive(piece.viewCarButton);
			Build.inactive(piece.viewTireButton);
		}
		miniGame.totalLength = miniGame.pieceDatas.Length * 234.3f;
		miniGame.wheelAnimation = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
		miniGame.fadeSprite.enabled = false;
		Build.inactive(miniGame.coinRain3Seconds);
		Build.inactive(miniGame.coinRain7Seconds);
		Build.inactive(miniGame.confettiRain2Seconds);
		// fill made these beside the container; moving them inside means deactivating the
		// container on the next line hides them too.
		moveInto(miniGame.container, miniGame.pieces, miniGame.topPin, miniGame.bottomPin, miniGame.ticketCountLabel, miniGame.freeTicketLabel, miniGame.fadeSprite);
		Build.inactive(miniGame.container.gameObject);
	}

	static void buildInvite(RectTransform canvas)
	{
		InviteController invite = Build.fill(Build.ui("Invite", canvas).gameObject.AddComponent<InviteController>());
		// Three key images, each starting with fillAmount 0.
		invite.keyOn = new Image[3];
		for (int i = 0; i < invite.keyOn.Length; i++)
		{
			invite.keyOn[i] = Build.ui("key" + i, invite.container.transform).gameObject.AddComponent<Image>();
			invite.keyOn[i].fillAmount = 0f;
		}
		// A single sharing icon, for e-mail, which MenuRun reads as appIcons[0].
		invite.appIcons = new[] { new InviteController.InviteAppIcon { method = CyraRex.SharingMethod.EMAIL, gameObject = Build.ui("email", invite.container.transform).gameObject } };
		moveInto(invite.container.transform, invite.linkText);
		Build.inactive(invite.container);
	}

	static void buildPopup(RectTransform canvas)
	{
		PopupController popup = Build.fill(Build.ui("Popup", canvas).gameObject.AddComponent<PopupController>());
		// An inactive button with an Image and a child Text, given to the popup as its template.
		// printPopup reads that child Text on each button.
		Button template = Build.ui("buttonTemplate", popup.container.transform).gameObject.AddComponent<Button>();
		template.gameObject.AddComponent<Image>();
		Build.ui("label", template.transform).gameObject.AddComponent<Text>();
		Build.inactive(template.gameObject);
		popup.buttonTemplate = template;
		// Three button colours for the popup.
		popup.buttonColors = new[] { Color.gray, Color.green, Color.yellow };
		moveInto(popup.container.transform, popup.titleLabel, popup.messageLabel, popup.buttonsContainer);
		Build.inactive(popup.container);
	}

	/// <summary>
	/// Puts parts that Build.fill made beside a screen's container inside it, so they hide with it.
	/// </summary>
	static void moveInto(Transform container, params Component[] parts)
	{
		// SetParent with false keeps each part's local position, rotation and scale.
		foreach (Component part in parts)
			part.transform.SetParent(container, false);
	}
}
