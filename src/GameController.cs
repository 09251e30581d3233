using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Runs a race: creates the player's car (and in multiplayer the opponent's), counts down, keeps
/// the scores, and handles near passes, crashes, nitro and the end of the run. In multiplayer it
/// also keeps the race clock, records the player's run and replays the opponent's events.
/// </summary>
public class GameController : MonoBehaviour
{
	// Access to singleton instance.
	// ==========================================================================================
	private static GameController _instance;
	public static GameController instance
	{
		get {
			if (_instance == null)
				_instance = FindObjectOfType<GameController>();
			return _instance;
		}
	}

	public static GameStatus gameStatus;
	public static CarController carController;
	public static CarController opponentController;

	public static float selfScore;
	public static float opponentScore;
	public static int nearPassCount;
	public static int crashCount;

	public static bool isNitroDown;
	public static bool isNitroActive;

	public static float currentOppositeLaneDuration;
	public static float finalWrongLaneDuration;
	public static float finalHighspeedDuration;

	// Multiplayer
	public static float multiplayerGameTime;
	public static bool isRecording;
	public static List<float> multiplayerDataCar = new List<float>();
	public static List<IngameData> multiplayerDataEvents = new List<IngameData>();
	public static float multiplayerSelfFinishTime;
	public static float multiplayerOpponentFinishTime;
	public static int selfScoreMultiplier = 1;
	public static int opponentScoreMultiplier = 1;

	private static float selfScoreMultiplierEndTime;
	private static float opponentScoreMultiplierEndTime;

	/// <summary>
	/// Traffic speed in free ride, from 0 (slow) to 1 (the car's top speed).
	/// </summary>
	public float freeModeSpeed = 0.5f;
	public float countdownDuration = 3f;
	public float nearPassScore = 10f;
	public float scoreMultiplierDuration = 5f;

	public ParticleSystem crashParticle;
	public MultiplayerUIController multiplayerUIController;

	private float nitroLeft;
	private float lastSelfScore;
	private IngameData nextOpponentEvent;

	void Awake()
	{
		MenuController.menuState = MenuState.INGAME;
		gameStatus = GameStatus.STARTING;
		selfScore = 0f;
		opponentScore = 0f;
		nearPassCount = 0;
		crashCount = 0;
		isNitroDown = false;
		isNitroActive = false;
		currentOppositeLaneDuration = 0f;
		finalWrongLaneDuration = 0f;
		finalHighspeedDuration = 0f;
		multiplayerGameTime = -countdownDuration;
		multiplayerDataCar.Clear();
		multiplayerDataEvents.Clear();
		multiplayerSelfFinishTime = 0f;
		multiplayerOpponentFinishTime = 0f;
		selfScoreMultiplier = 1;
		opponentScoreMultiplier = 1;

		carController = CarController.InstantiatePlayer(DataController.instance.lastSelectedCarModel);
		nitroLeft = carController.carData.upgradedNitro;

		if (ApplicationController.gameType == GameType.MULTIPLAYER)
		{
			MultiplayerCarData opponentCar = MultiplayerConnection.OpponentCarData;
			opponentController = CarController.InstantiateOpponent(opponentCar.CarModel, opponentCar.ColorID, opponentCar.DecalID, opponentCar.TireID, opponentCar.Plate);
			MultiplayerConnection.GameData.MultiplayerData.ResetIndexes();
			nextOpponentEvent = null;
			isRecording = true;
		}
	}

	void Update()
	{
		if (gameStatus == GameStatus.PAUSED)
			return;

		multiplayerGameTime += Time.deltaTime;
		if (gameStatus == GameStatus.STARTING)
		{
			InGameController.instance.countdownLabel.text = Mathf.CeilToInt(-multiplayerGameTime).ToString();
			if (multiplayerGameTime >= 0f)
			{
				InGameController.instance.countdownLabel.gameObject.SetActive(false);
				gameStatus = GameStatus.INGAME;
			}
		}

		updateNitro();

		if (currentOppositeLaneDuration > 0f)
		{
			InGameController.instance.displayNotification(NotificationType.OPPOSITE_DIRECTION, currentOppositeLaneDuration.ToString("0.0") + " s", 0f);
		}

		if (ApplicationController.gameType == GameType.MULTIPLAYER)
		{
			updateMultiplayer();
		}
	}

	void LateUpdate()
	{
		// In a multiplayer race the score gained this frame counts as many times as the multiplier
		// says.
		if (ApplicationController.gameType == GameType.MULTIPLAYER && gameStatus == GameStatus.INGAME)
		{
			selfScore += (selfScore - lastSelfScore) * (selfScoreMultiplier - 1);
		}
		lastSelfScore = selfScore;
	}

	/// <summary>
	/// Nitro burns while its key is held in a race, until the car's upgraded nitro (in seconds) is
	/// used up; the exhaust flames burn with it.
	/// </summary>
	void updateNitro()
	{
		isNitroDown = InputController.isNitroPressed;
		bool wasActive = isNitroActive;
		isNitroActive = isNitroDown && nitroLeft > 0f && gameStatus == GameStatus.INGAME && carController.carStatus != CarStatus.CRASHED;
		if (isNitroActive)
			nitroLeft -= Time.deltaTime;

		if (isNitroActive && !wasActive)
			carController.turnExhaustOn();
		else if (!isNitroActive && wasActive)
			carController.turnExhaustOff();
	}

	public static void playerMadeNearPass(float side)
	{
		nearPassCount++;
		float bonus = instance.nearPassScore;
		if (ApplicationController.gameType == GameType.MULTIPLAYER)
		{
			// The bonus, like the rest of this frame's score, is multiplied in LateUpdate.
			selfScoreMultiplier++;
			selfScoreMultiplierEndTime = multiplayerGameTime + instance.scoreMultiplierDuration;
			multiplayerDataEvents.Add(new IngameData { Time = multiplayerGameTime, Type = IngameData.Kind.NEAR_PASS, Value = selfScoreMultiplier });
		}
		selfScore += bonus;
		InGameController.instance.displayNotification(NotificationType.NEAR_PASS, "NEAR PASS +" + bonus.ToString("0"), side);
	}

	public void recordCrash(CollisionType collisionType, AIController aiController, bool isBigCrash)
	{
		if (isBigCrash)
			crashCount++;
		if (ApplicationController.gameType == GameType.MULTIPLAYER)
		{
			multiplayerDataEvents.Add(new IngameData { Time = multiplayerGameTime, Type = IngameData.Kind.CRASH, Index = (short)aiController.multiplayerIndex, Value = aiController.multiplayerOffset });
		}
	}

	/// <summary>
	/// A real crash takes the car's extra life; without one the car is wrecked and the run ends.
	/// </summary>
	public void playerMadeCrash(CollisionType collisionType, AIController aiController)
	{
		if (carController.hasExtraLife)
		{
			carController.hasExtraLife = false;
			return;
		}

		carController.carStatus = CarStatus.CRASHED;
		if (ApplicationController.gameType == GameType.MULTIPLAYER)
		{
			if (!MultiplayerConnection.GameData.SelfFinished)
				finishMultiplayer(false);
		}
		else
		{
			gameStatus = GameStatus.ENDED;
		}
	}

	public void playCrashParticleAtPos(Vector3 position, bool isBigCrash)
	{
		crashParticle.transform.position = position;
		crashParticle.Play();
	}

	public static void extraTimeRoadStarted()
	{
		InGameController.instance.displayExtraTimeSign(true);
	}

	public static void extraTimeRoadEnded()
	{
		InGameController.instance.displayExtraTimeSign(false);
	}

	#region Multiplayer

	public static float getSelfScoreMultiplierTimeLeftPercent()
	{
		return Mathf.Clamp01((selfScoreMultiplierEndTime - multiplayerGameTime) / instance.scoreMultiplierDuration);
	}

	public static float getOpponentScoreMultiplierTimeLeftPercent()
	{
		return Mathf.Clamp01((opponentScoreMultiplierEndTime - multiplayerGameTime) / instance.scoreMultiplierDuration);
	}

	void updateMultiplayer()
	{
		if (selfScoreMultiplier > 1 && multiplayerGameTime > selfScoreMultiplierEndTime)
			selfScoreMultiplier = 1;
		if (opponentScoreMultiplier > 1 && multiplayerGameTime > opponentScoreMultiplierEndTime)
			opponentScoreMultiplier = 1;

		replayOpponentEvents();

		MultiPlayerGameType room = MultiplayerConnection.SelectedRoomType;
		if (multiplayerOpponentFinishTime == 0f && (room.TargetDistance > 0 ? opponentController.getDistance() >= room.TargetDistance : opponentScore >= room.TargetPoint))
		{
			multiplayerOpponentFinishTime = multiplayerGameTime;
			if (MultiplayerConnection.GameData.SelfFinished)
				multiplayerUIController.UpdateOpponentFinishTime();
		}

		if (!MultiplayerConnection.GameData.SelfFinished && carController.carStatus != CarStatus.CRASHED &&
			(room.TargetDistance > 0 ? carController.getDistance() >= room.TargetDistance : selfScore >= room.TargetPoint))
		{
			// The player wins by getting there before the opponent's recorded run did.
			finishMultiplayer(multiplayerOpponentFinishTime == 0f);
		}
	}

	void finishMultiplayer(bool didWin)
	{
		multiplayerSelfFinishTime = multiplayerGameTime;
		MultiplayerConnection.GameData.SelfFinished = true;
		multiplayerUIController.DisplayEndingAnimation(didWin);
	}

	/// <summary>
	/// Applies the opponent's recorded events whose time has come: the traffic cars it crashed
	/// and its score multiplier.
	/// </summary>
	void replayOpponentEvents()
	{
		MultiplayerData data = MultiplayerConnection.GameData.MultiplayerData;
		while (true)
		{
			if (nextOpponentEvent == null)
			{
				if (!data.HasIngameDataLeft)
					return;
				nextOpponentEvent = data.GetNextIngameData();
			}
			if (nextOpponentEvent.Time > multiplayerGameTime)
				return;

			if (nextOpponentEvent.Type == IngameData.Kind.CRASH)
			{
				AIController ai = ((MultiPlayerTrafficController)TrafficController.instance).aiControllers[nextOpponentEvent.Index];
				if (ai.multiplayerOffset == nextOpponentEvent.Value)
					ai.isCrashed = true;
				else
					ai.multiplayerCrashedOffsets.Add(nextOpponentEvent.Value);
			}
			else
			{
				opponentScoreMultiplier = nextOpponentEvent.Value;
				opponentScoreMultiplierEndTime = nextOpponentEvent.Time + scoreMultiplierDuration;
			}
			nextOpponentEvent = null;
		}
	}

	#endregion
}
