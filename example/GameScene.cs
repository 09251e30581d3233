// The engine's part: the objects of a level's race scene, as the scene file would hold them.
// The multiplayer traffic and HUD are there only in a multiplayer race.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the race scene in code. ApplicationController.gameType, read twice in build, decides
/// which of the two traffic controllers exists and whether a multiplayer HUD is made, and that HUD
/// (or null) is handed to the GameController at the end.
/// </summary>
public static class GameScene
{
	/// <summary>
	/// Lane centres, left to right; in two-way runs the two left lanes carry oncoming traffic.
	/// </summary>
	public static readonly float[] lanePositions = { -5.03f, -1.7f, 1.7f, 5.03f };

	/// <summary>
	/// Number of AI cars built for multiplayer traffic; buildTraffic builds 14 instead.
	/// </summary>
	public const int trafficCount = 8;

	public static void build()
	{
		GameObject cameraGO = Build.obj("Main Camera");
		// The MainCamera tag makes this the camera Unity returns from Camera.main.
		cameraGO.tag = "MainCamera";
		cameraGO.AddComponent<Camera>();
		cameraGO.AddComponent<AudioListener>();
		CameraController cameraController = cameraGO.AddComponent<CameraController>();
		// Two camera presets. Only the second sets fixedX and a carRotationMultiplier of 0.6, so
		// the other preset keeps those fields at their defaults.
		cameraController.cameraSettings = new[]
		{
			new CameraSettings { name = "back", height = 3.5f, offsetZ = -7.5f, angle = 12f, fov = 60f },
			new CameraSettings { name = "high", height = 7f, offsetZ = -11f, angle = 25f, fov = 55f, fixedX = true, carRotationMultiplier = 0.6f }
		};

		buildLevel();
		// gameType has to be set before this scene loads, because it decides here which traffic
		// controller is built. Only one of the two ever exists in a scene.
		if (ApplicationController.gameType == GameType.MULTIPLAYER)
			buildMultiplayerTraffic();
		else
			buildTraffic();

		SoundController sound = Build.add<SoundController>("Sound");
		// One pool per race sound type, each with one or two half-second clips named from the
		// type, such as hit0 and hit1.
		sound.pool = new[]
		{
			Build.pool(AudioType.HIT, 2), Build.pool(AudioType.CRASH, 2), Build.pool(AudioType.SKID, 1),
			Build.pool(AudioType.MUZZLE, 2), Build.pool(AudioType.NEAR_PASS, 2)
		};
		sound.engineSource = Build.add<AudioSource>("engine", sound.transform);
		sound.engineClips = new[] { Build.clip("engine0", 2f) };
		sound.brakeSource = Build.add<AudioSource>("brake", sound.transform);

		Build.add<PlateRenderer>("PlateRenderer");
		Build.add<InputController>("Input");

		RectTransform canvas = Build.ui("Canvas");
		canvas.gameObject.AddComponent<Canvas>();
		buildInGameUI(canvas);
		// Stays null outside multiplayer, so GameController.multiplayerUIController is null unless
		// the race is multiplayer.
		MultiplayerUIController multiplayerUI = null;
		if (ApplicationController.gameType == GameType.MULTIPLAYER)
			multiplayerUI = buildMultiplayerUI(canvas);
		// fill creates the loading screen's container, which is then deactivated so the screen
		// starts hidden.
		Build.inactive(Build.fill(Build.ui("Loading", canvas).gameObject.AddComponent<LoadingController>()).container);

		GameController game = Build.add<GameController>("GameController");
		// The crash effect is a child of the GameController, with autoplay off.
		game.crashParticle = Build.add<ParticleSystem>("crashParticle", game.transform);
		game.crashParticle.playOnAwake = false;
		game.multiplayerUIController = multiplayerUI;
	}

	/// <summary>
	/// Two tile types that follow each other: straight road and a bridge.
	/// </summary>
	static void buildLevel()
	{
		LevelController level = Build.add<LevelController>("Level");
		level.gameObject.AddComponent<LightProbeGroup>();
		level.hsvSettings = new HSVSettings { bFactor = 0.9f, sFactor = 0.8f };
		level.fogColor = new Color(0.6f, 0.7f, 0.8f);
		level.lightZoneTransform = Build.obj("lightZone", level.transform).transform;
		// The two zone markers are children of the level; the dark zone sits 10 units below the
		// origin.
		level.darkZoneTransform = Build.obj("darkZone", level.transform).transform;
		level.darkZoneTransform.position = new Vector3(0f, -10f, 0f);
		level.activeTiles = new List<LevelTile>();
		level.usableTiles = new List<LevelTile>();
		// straight (type 0) lists only type 1 as its next type, and bridge (type 1) lists only
		// type 0. straight has repeat bounds 2 to 5 and a 50-unit ground; bridge has 1 to 3 and 40
		// units.
		tile(level.transform, "straight", 0, new[] { 1 }, 2, 5, 50f);
		tile(level.transform, "bridge", 1, new[] { 0 }, 1, 3, 40f);
	}

	static void tile(Transform parent, string name, int type, int[] next, int minRepeat, int maxRepeat, float length)
	{
		LevelTile tile = Build.add<LevelTile>(name, parent);
		tile.tileType = type;
		tile.nextTileTypes = next;
		tile.minRepeat = minRepeat;
		tile.maxRepeat = maxRepeat;
		tile.tileGround = Build.add<MeshFilter>("ground", tile.transform);
		// The ground mesh has bounds and no vertices: 16 wide, 0 high and as long as the tile's
		// length argument.
		tile.tileGround.sharedMesh = new Mesh { bounds = new Bounds(Vector3.zero, new Vector3(16f, 0f, length)) };
		// Every tile starts at z = -2000.
		tile.transform.position = new Vector3(0f, 0f, -2000f);
	}

	static AIController aiCar(Transform parent, int index)
	{
		GameObject go = Build.obj("traffic" + index, parent);
		Transform t = go.transform;
		MeshRenderer body = go.AddComponent<MeshRenderer>();
		AIController ai = go.AddComponent<AIController>();
		ai.halfWidth = 1f;
		// Index patterns vary the cars. Every third index (0, 3, 6, ...) gets a half length of 3
		// instead of 2.2, and even indices get canSwitchLane. Of 14 cars that makes 5 long and 7
		// lane-switchers; of 8, it makes 3 and 4.
		ai.halfLength = index % 3 == 0 ? 3f : 2.2f;
		ai.canSwitchLane = index % 2 == 0;
		ai.hornType = AudioType.HIT;
		ai.lightProbeAnchor = Build.obj("lightProbeAnchor", t).transform;
		ai.shadowTransform = Build.obj("shadow", t).transform;
		ai.tireTransforms = new Transform[4];
		for (int i = 0; i < 4; i++)
			ai.tireTransforms[i] = Build.obj("tire" + i, t).transform;
		ai.blinkerLeft = Build.add<MeshRenderer>("blinker_left", t);
		ai.blinkerRight = Build.add<MeshRenderer>("blinker_right", t);
		ai.stopsLeft = Build.add<MeshRenderer>("stop_left", t);
		ai.stopsRight = Build.add<MeshRenderer>("stop_right", t);
		ai.renderers = new MeshRenderer[] { body };
		// Every AI car starts at z = -200.
		go.transform.position = new Vector3(0f, 0f, -200f);
		return ai;
	}

	static void buildTraffic()
	{
		TrafficController traffic = Build.add<TrafficController>("Traffic");
		// The static array itself is assigned, not a copy, so a change made through the controller
		// also changes GameScene.lanePositions.
		traffic.lanePositions = lanePositions;
		traffic.activeAI = new List<AIController>();
		traffic.usableAI = new List<AIController>();
		// As many cars as TrafficController ever lets on the road at once (its count cycles up to 14).
		for (int i = 0; i < 14; i++)
			aiCar(traffic.transform, i);
	}

	static void buildMultiplayerTraffic()
	{
		MultiPlayerTrafficController traffic = Build.add<MultiPlayerTrafficController>("MultiplayerTraffic");
		traffic.lanePositions = lanePositions;
		traffic.activeAI = new List<AIController>();
		traffic.usableAI = new List<AIController>();
		// Unlike in buildTraffic, the cars are also kept in aiControllers, in index order, as well
		// as being children of the controller.
		traffic.aiControllers = new List<AIController>();
		for (int i = 0; i < trafficCount; i++)
			traffic.aiControllers.Add(aiCar(traffic.transform, i));
	}

	static void buildInGameUI(RectTransform canvas)
	{
		// fill makes a child under this RectTransform for every empty GameObject and component
		// field, so the objects deactivated below already exist.
		InGameController inGame = Build.fill(Build.ui("InGame", canvas).gameObject.AddComponent<InGameController>());
		Build.inactive(inGame.brokenGlassLeft);
		Build.inactive(inGame.brokenGlassRight);
		Build.inactive(inGame.extraTimeSign);
		Build.inactive(inGame.pauseContainer);
		inGame.notificationPool = new List<NotificationWidget>();
		// Five notification widgets are built ahead of time under notificationsContainer, which
		// fill created, then hidden and added to notificationPool.
		for (int i = 0; i < 5; i++)
		{
			NotificationWidget widget = Build.fill(Build.ui("notification" + i, inGame.notificationsContainer).gameObject.AddComponent<NotificationWidget>());
			Build.inactive(widget.gameObject);
			inGame.notificationPool.Add(widget);
		}
	}

	static MultiplayerUIController buildMultiplayerUI(RectTransform canvas)
	{
		// The multiplayer HUD's container, end screen and new-high-score object all start hidden.
		MultiplayerUIController ui = Build.fill(Build.ui("Multiplayer", canvas).gameObject.AddComponent<MultiplayerUIController>());
		Build.inactive(ui.multiplayerContainer);
		Build.inactive(ui.multiplayerEndObj);
		Build.inactive(ui.endingSelfNewHighScore);
		return ui;
	}
}
