/*
 * Runs a horizontal prize wheel. A leftward swipe past a threshold, or the swipe button, spends
 * one ticket and picks a winner. Update then moves the pieces strip along wheelAnimation toward
 * that winner and plays tick sounds. When the spin time ends, displayResult grants the prize and
 * darkens the screen. fadeOutBGAnimation, started through fadeOutBG, resets the strip and clears
 * isBusy. isBusy blocks a new spin and the back button until that reset, and hasStartedSpinning
 * above zero marks a spin in progress. The static fields activePiece, unlockedCarModel and
 * unlockedTireModel carry the result to the view buttons.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class MiniGameController : MonoBehaviour {

	public Transform container;

	[HideInInspector]
	public static bool isOpen;

	public Text freeTicketLabel;

	public RectTransform pieces;


	public Transform topPin;
	public Transform bottomPin;
	public Vector3 bottomPinOffset;
	public float bottomPinRotationOffset;

	public bool topPinShouldSound;

	public float nextPinSoundTime;

	Rigidbody2D piecesRB;

	public Color[] colors;

	public float totalLength;

	public MiniGamePieceData[] pieceDatas;

	public float topSpeed;

	public static MiniGamePiece activePiece;

	public Image fadeSprite;
	public Image buyTicketSprite;
	public HorizontalLayoutGroup buyTicketLG;
	public Sprite buyTicketsDisabledTexture;

	public GameObject coinRain7Seconds;
	public GameObject coinRain3Seconds;
	public GameObject confettiRain2Seconds;

	public bool isBusy;
	public float hasStartedSpinning;
	public float totalSpinDuration;
	public float spinEndTime;
	public MiniGamePiece winningPiece;
	public float currentWheelVelocity;

	public float finalPos;
	public float startPos;

	public float originalFixedDeltaTime;

	public Text ticketCountLabel;

	public static CarData unlockedCarModel;
	public static CarTire unlockedTireModel;
		
	public AnimationCurve wheelAnimation;

	public TimeCountDownController freeTicketCountDown;

	bool isSwipeStarted;
	float swipeStartWorldPosX;
	float swipeStartTransformPosX;

	List<float> lastSpeeds;
	static MiniGameController _instance;

	/// <summary>
	/// Falls back to a scene search whenever the cached reference is null.
	/// </summary>
	public static MiniGameController instance
	{
		get
		{
			if (_instance == null)
				_instance = FindObjectOfType<MiniGameController>();
			return _instance;
		}
	}

	/// <summary>
	/// Ignored while a spin or its result is still running.
	/// </summary>
	public void buttonBackClicked()
	{
		if (!isBusy)
		{
			MenuSoundController.instance.playFromPool(AudioType.UI_CLICK);
			hide();
			MenuController.instance.displayActiveScreen();
			MenuSoundController.startMenuMusic();
		}
	}

	public void buttonFreeTicketsClicked()
	{
		TicketStoreController.instance.container.SetActive(true);
	}

	public void buttonBuyTicketsClicked()
	{
		MenuSoundController.instance.playFromPool(AudioType.UI_CLICK);
		TicketStoreController.display();
	}

	public void buttonSwipeClicked()
	{
		MenuSoundController.instance.playFromPool(AudioType.UI_CLICK);
		startMovement();
	}

	public static void buttonViewCarClicked()
	{
		MenuSoundController.instance.playFromPool(AudioType.UI_CLICK);
		instance.hide();
		MenuController.instance.displaySelectedCarModelInGarage(unlockedCarModel.model);
	}

	/// <summary>
	/// Uses the car and tire stored by the last TIRE result, and sets that tire as the car's
	/// selection before the garage opens.
	/// </summary>
	public static void buttonViewTireClicked()
	{
		MenuSoundController.instance.playFromPool(AudioType.UI_CLICK);
		instance.hide();
		ApplicationController.getCarWithModel(unlockedCarModel.model).lastSelectedTire = unlockedTireModel;
		MenuController.instance.displaySelectedCarModelInGarage(unlockedCarModel.model);
	}

	/// <summary>
	/// Picks the prize data first, then finds a child piece that shows it. Each entry in pieceDatas
	/// appears realCount times in the draw list, so if A has realCount 3 and B has 1, A is drawn 3
	/// times in 4.
	/// </summary>
	MiniGamePiece chooseWinningPiece()
	{
		MiniGamePieceData winningPieceData;


		List<MiniGamePieceData> mixedMiniGamePieces = new List<MiniGamePieceData>();

		for(int counter_I = 0; counter_I < pieceDatas.Length; counter_I ++)
		{
			for(int counter_J = 0; counter_J < pieceDatas[counter_I].realCount; counter_J ++)
				mixedMiniGamePieces.Add(pieceDatas[counter_I]);
		}

		// When the current count is 1 (the coming second spin) and guaranteedCarWon is false, the
		// draw is skipped and a one-car prize is forced.
		if (!DataController.instance.guaranteedCarWon && DataController.instance.miniGameSpinCount + 1 == 2)
		{
			winningPieceData = new MiniGamePieceData{type = MiniGamePieceType.CAR, amount = 1};
		}

		else
			winningPieceData = mixedMiniGamePieces[Random.Range(0, mixedMiniGamePieces.Count)];

		// A Fisher–Yates shuffle, so when several pieces show the same type and amount, the one
		// returned is random.
		MiniGamePiece[] choosablePieces = GetComponentsInChildren<MiniGamePiece>();

		for(int counter = 0; counter < choosablePieces.Length; counter ++)
		{
			int randomIndex = Random.Range(counter, choosablePieces.Length);
			MiniGamePiece miniGamePiece = choosablePieces[counter];
			choosablePieces[counter] = choosablePieces[randomIndex];
			choosablePieces[randomIndex] = miniGamePiece;
		}

		for(int counter = 0; counter < choosablePieces.Length; counter ++)
		{
			MiniGamePiece piece = choosablePieces[counter];

			if (piece.data.type == winningPieceData.type && piece.data.amount == winningPieceData.amount)
			{
				return piece;
			}
		}

		// Reached when no child piece matches both the type and the amount.
		return null;
	}

	public void display()
	{
		Adunion4Unity.Instance.ShowBanner ("2");

		GarageCameraController.instance.camera.enabled = false;

		isOpen = true;
		container.gameObject.SetActive(true);

		SharedMenusController.instance.displayMiniGameBG();
		MenuSoundController.stopMenuMusic();
		MenuSoundController.startMiniGameMusic();

		CyraRex.Analytics.LogScreen("Daily Bonus");
	}

	IEnumerator displayResult()
	{

		MenuSoundController.stopMiniGameMusic(true);
		
		// StartCoroutine runs this method up to its first yield in the same frame, so this reset
		// stops Update from starting a second displayResult on the next frame.
		hasStartedSpinning = 0;

		yield return new WaitForSeconds(1);

		fadeSprite.enabled = true;
		fadeSprite.color = new Color(1, 1, 1, 0);

		MiniGameController.activePiece.scaleAndDisplay();

		if (MiniGameController.activePiece.data.particleGO != null)
		{
			MiniGameController.activePiece.data.particleGO.SetActive(true);
		}

		// COINS
		if (MiniGameController.activePiece.data.type == MiniGamePieceType.COIN)
		{
			SharedMenusController.coinChangeAnimationDuration = MiniGameController.activePiece.data.waitDuration;
			DataController.instance.addCoins(MiniGameController.activePiece.data.amount, DataController.CoinTransactionType.MINIGAME);
		}

		// TICKETS
		else if (MiniGameController.activePiece.data.type == MiniGamePieceType.TICKET)
		{
			DataController.instance.tickets += MiniGameController.activePiece.data.amount;
		}

		// CARS
		else if (MiniGameController.activePiece.data.type == MiniGamePieceType.CAR)
		{
			// getNextLockedCar returns the first unowned car in list order, and that car is bought
			// and selected.
			unlockedCarModel = getNextLockedCar();
			DataController.instance.setCarPurchased(unlockedCarModel.model, true);
			DataController.instance.lastSelectedCarModel = unlockedCarModel.model;
		}

		// TIRES
		else if (MiniGameController.activePiece.data.type == MiniGamePieceType.TIRE)
		{
			// A random owned car gets one of its unowned tires. The tire is selected and marked
			// bought, and is kept for buttonViewTireClicked.
			unlockedCarModel = getRandomUnlockedCar();
			unlockedTireModel = getRandomLockedTireForCar(unlockedCarModel);
			DataController.instance.lastSelectedCarModel = unlockedCarModel.model;
			DataController.instance.setLastSelectedTiresForCar(unlockedCarModel.model, unlockedTireModel.index);
			DataController.instance.setGarageItemPurchased(unlockedCarModel.model, unlockedTireModel);
		}

		// Alpha equals the elapsed time, so the black overlay rises to about 0.5 over half a
		// second.
		float startTime = Time.time;
		while(startTime + 0.5f > Time.time)
		{
			fadeSprite.color = new Color(0, 0, 0, Time.time - startTime);
			yield return new WaitForEndOfFrame();
		}
	}

	public static void fadeOutBG(bool startMusic)
	{
		instance.StartCoroutine(instance.fadeOutBGAnimation(startMusic));
	}

	/// <summary>
	/// Reverses the overlay: alpha falls from 0.5 to 0 over half a second. The strip then tweens
	/// back to x = 0, the particle effects are hidden, and isBusy is cleared so a new spin is
	/// allowed.
	/// </summary>
	IEnumerator fadeOutBGAnimation(bool startMusic)
	{
		float startTime = Time.time;

		while(startTime + 0.5f > Time.time)
		{
			fadeSprite.color = new Color(0, 0, 0, startTime + 0.5f - Time.time);
			yield return new WaitForEndOfFrame();
		}

		fadeSprite.enabled = false;

		Go.to(pieces, 0.5f, new GoTweenConfig().anchoredPosition(new Vector2(0, 0), false).setEaseType(GoEaseType.CircInOut));

		yield return new WaitForSeconds(0.5f);

		coinRain3Seconds.SetActive(false);
		coinRain7Seconds.SetActive(false);
		confettiRain2Seconds.SetActive(false);

		isBusy = false;

		if (startMusic)
			MenuSoundController.startMiniGameMusic();
	}

	public static CarData getNextLockedCar()
	{
		foreach(CarData car in ApplicationController.instance.cars)
		{
			if (!car.isPurchased)
			{
				return car;
			}
		}

		// When every car is owned, the last car is returned.
		return ApplicationController.instance.cars[ApplicationController.instance.cars.Count-1];
	}

	public static CarTire getRandomLockedTireForCar(CarData car)
	{
		List<CarTire> lockedTiresForCar = new List<CarTire>();

		foreach(CarTire tire in car.availableTires)
		{
			if(!DataController.instance.isGarageItemPurchased(car.model, tire))
			{
				lockedTiresForCar.Add(tire);
			}
		}

		if (lockedTiresForCar.Count == 0)
			return car.availableTires[car.availableTires.Length-1];

		return lockedTiresForCar[Random.Range(0, lockedTiresForCar.Count)];
	}

	public static CarData getRandomUnlockedCar()
	{
		List<CarData> unlockedCars = new List<CarData>();

		foreach(CarData car in ApplicationController.instance.cars)
		{
			if(car.isPurchased)
			{
				foreach (CarTire tire in car.availableTires)
				{
					// A car is added once per owned tire, so a car with 3 owned tires is chosen
					// three times as often as one with 1. If no car qualifies, the first car is
					// returned.
					if(DataController.instance.isGarageItemPurchased(car.model, tire))
					{
						unlockedCars.Add(car);
					}
				}
			}
		}

		if (unlockedCars.Count == 0)
			return ApplicationController.instance.cars[0];

		return unlockedCars[Random.Range(0, unlockedCars.Count)];
	}

	public void hide()
	{
		Adunion4Unity.Instance.CloseBanner ();

		MenuSoundController.stopMiniGameMusic(false);

		GarageCameraController.instance.camera.enabled = true;


		isOpen = false;

		SharedMenusController.instance.hideMiniGameBG();
		container.gameObject.SetActive(false);


	}

	void OnDisable()
	{
		DataController.ticketsChanged -= this.ticketsChanged;
	}

	void OnEnable()
	{
		DataController.ticketsChanged += this.ticketsChanged;
	}

	void Start()
	{
		ticketCountLabel.text = DataController.instance.tickets.ToString();

		piecesRB = pieces.gameObject.GetComponent<Rigidbody2D>();
		originalFixedDeltaTime = Time.fixedDeltaTime;

		lastSpeeds = new List<float>();
	}

	public void startMovement()
	{
		if (!isBusy)
		{
			// Without a ticket, the swipe ends, a popup is shown and the strip snaps back to its
			// start.
			if (DataController.instance.tickets < 1)
			{
				isSwipeStarted = false;

				PopupController.display(I2.Loc.ScriptLocalization.error, I2.Loc.ScriptLocalization.noticketsleft);
				PopupController.addButton(I2.Loc.ScriptLocalization.ok, null, PopupButtonColor.GRAY);
				pieces.GetComponent<RectTransform>().localPosition = Vector3.zero;
			}

			else
			{
				isBusy = true;

				DataController.instance.tickets --;

				float totalSpeed = 0;
				foreach(float speed in lastSpeeds)
				{
					totalSpeed += speed ;	
				}

				float averageSpeed = 0;
				if (lastSpeeds.Count > 0)
				{
					averageSpeed = totalSpeed / lastSpeeds.Count;
					averageSpeed = Mathf.Clamp(averageSpeed, -12, -1);
				}

				// A spin lasts a random 11–14 s and ends at spinEndTime.
				topSpeed = Random.Range(-12f, -8f);

				hasStartedSpinning = Time.time;
				totalSpinDuration = Random.Range(11f, 14f);
				spinEndTime = hasStartedSpinning + totalSpinDuration;

				winningPiece = chooseWinningPiece();
				activePiece = winningPiece;

				startPos = pieces.anchoredPosition.x;

				// Adds whole strip lengths so that, after the modulo in Update, the strip lands
				// with the winner at the origin plus a random offset. With totalLength 2000,
				// floor(10000/2000) = 5 adds 10000, so a piece at 300 gives 10300 + r.
				finalPos = winningPiece.transform.localPosition.x + totalLength * (Mathf.FloorToInt(10000/totalLength)) + Random.Range(-94f, 120f);

				DataController.instance.miniGameSpinCount ++;

				CyraRex.Analytics.LogEvent("Minigame", "Won", winningPiece.data.type.ToString() + " " + winningPiece.data.amount);
			}
		}
	}

	void ticketsChanged()
	{
		ticketCountLabel.text = DataController.instance.tickets.ToString();
	}

	void Update()
	{
		if (isOpen)
		{
			if (!isBusy)
			{
				// Swipe offsets are measured in world x through the menu camera at a fixed depth.
				// The last 10 offsets are kept, and the strip follows only leftward drags.
				if (Input.GetMouseButtonDown(0))
				{
					isSwipeStarted = true;
					swipeStartTransformPosX = pieces.transform.position.x;
					swipeStartWorldPosX = MenuController.instance.menuCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 1.247f)).x;
				}
				else if (isSwipeStarted && Input.GetMouseButton(0))
				{
					float dx = MenuController.instance.menuCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 1.247f)).x - swipeStartWorldPosX;

					lastSpeeds.Add (dx);

					if (lastSpeeds.Count > 10)
						lastSpeeds.RemoveAt(0);

					if (dx < 0)
					{
						pieces.transform.position = new Vector3(dx + swipeStartTransformPosX, pieces.transform.position.y, pieces.transform.position.z);
					}
				}
				else if (Input.GetMouseButtonUp(0))
				{
					isSwipeStarted = false;
				}

				// A drag that pulls the strip past anchored x -100 starts the spin on its own.
				if (isSwipeStarted)
				{
					if (pieces.anchoredPosition.x < -100)
					{
						startMovement();
					}
				}
			}

			float lastPosX;

			if (hasStartedSpinning > 0)
			{
				if (Time.time < spinEndTime)
				{
					lastPosX = pieces.anchoredPosition.x;

					// At curve value c, x = startPos - c * (finalPos + startPos), wrapped by
					// totalLength. As c nears 1, x nears -finalPos. C# % keeps the sign, so -10300
					// % 2000 gives -300, which brings the piece at 300 to the origin.
					pieces.anchoredPosition = new Vector2((wheelAnimation.Evaluate((Time.time - hasStartedSpinning)/totalSpinDuration) * -1 * (finalPos + startPos) + startPos) % totalLength, pieces.anchoredPosition.y);

					// Positive while the strip moves left.
					currentWheelVelocity = (lastPosX - pieces.anchoredPosition.x)/Time.deltaTime;
				}
				else
				{
					// Started only once, because displayResult sets hasStartedSpinning to 0 at
					// once.
					StartCoroutine(displayResult());
				}

				// Below 500, a tick follows the pin's swing. It arms when the angle is in 200–350
				// and sounds when the angle returns near 0 (below 20 or above 350).
				if (currentWheelVelocity < 500)
				{
					if (!topPinShouldSound && topPin.localEulerAngles.z > 200 && topPin.localEulerAngles.z < 350)
					{
						topPinShouldSound = true;
					}
					else if (topPinShouldSound && (topPin.localEulerAngles.z < 20 || topPin.localEulerAngles.z > 350))
					{
						topPinShouldSound = false;

						MenuSoundController.instance.playFromPool(AudioType.UI_MINIGAMETICK);
					}
				}

				else
				{
					if (nextPinSoundTime < Time.time)
					{
						MenuSoundController.instance.playFromPool(AudioType.UI_MINIGAMETICK);

						// At higher speeds, ticks come on a timer instead. At 2343 units/s, they
						// come every 0.1 s.
						nextPinSoundTime = Time.time + (234.3f/currentWheelVelocity);
					}
				}
			}

			// The bottom pin mirrors the top pin: y, angles and scale are negated, and
			// bottomPinOffset is added.
			bottomPin.localPosition = new Vector3(topPin.localPosition.x, -topPin.localPosition.y, topPin.localPosition.z) + bottomPinOffset;
			bottomPin.localEulerAngles = -topPin.localEulerAngles;
			bottomPin.localScale = -topPin.localScale;
		}
	}
}
