/*
 * Drives the multiplayer race HUD and the end-of-race screen. Start turns the component off unless
 * the game type is multiplayer, then sets up distance or score mode, avatar pictures, progress car
 * pictures and names. Each frame, Update places on-screen cursors over both cars, moves the
 * progress markers and rewrites the distance or score labels, moving the leading player's panel to
 * the upper slot. DisplayEndingAnimation logs the result and starts a coroutine that pays out a
 * win, fills the ending screen, saves the match, then animates the coin counters. The selected
 * room decides the mode: a TargetDistance above zero means a distance race, otherwise a score race
 * measured against TargetPoint.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;

public class MultiplayerUIController : MonoBehaviour {
    public GameObject               multiplayerContainer;
    /// <summary>
    /// Seconds after the level loads at which UpdateAvatars hides the player's own cursor.
    /// </summary>
    public const float              selfCursorRemoveTime   = 3f;
    //self Avatar
    public RectTransform            selfCursorRect;
    public RectTransform            selfCursorPicRect;
    public RawImage                 selfCursorPicImage;
    public RectTransform            selfMainContainer;
    public RawImage                 selfImage;
    public Text                     selfName;
    public GameObject               selfDistanceContainer;
    public GameObject               selfScoreContainer;
    public Image                    selfMultiplierBG;
    public Image                    selfMultiplierFG;
    public Text                     selfMultiplierText;
    public Text                     selfDistance;
    public Text                     selfScore;
    /// <summary>
    /// Set only through ToggleMultiplier, so UpdateMultipliers can act on changes of state rather
    /// than every frame.
    /// </summary>
    public bool                     selfScoreMultiplierIsActive;
    //opponent Avatar
    public RectTransform            opponentCursorRect;
    public RectTransform            opponentCursorPicRect;
    public RawImage                 opponentCursorPicImage;
    public RectTransform            opponentMainContainer;
    public RawImage                 oppponentImage;
    public Text                     opponentName;
    public GameObject               opponentDistanceContainer;
    public GameObject               opponentScoreContainer;
    public Image                    opponentMultiplierBG;
    public Image                    opponentMultiplierFG;
    public Text                     opponentMultiplierText;
    public Text                     opponentDistance;
    public Text                     opponentScore;
    /// <summary>
    /// Opponent counterpart of selfScoreMultiplierIsActive, also set only through ToggleMultiplier.
    /// </summary>
    public bool                     opponentScoreMultiplierIsActive;
    //progress
    public RectTransform            progressSelf;
    public RawImage                 progressSelfCar;
    public RectTransform            progressOpponent;
    public RawImage                 progressOpponentCar;
    //notifications
    public RectTransform            notificationsContainer;
    /// <summary>
    /// Cached in Start and read by UpdateAvatars every frame; Start disables the component outside
    /// multiplayer, so Update never runs without it.
    /// </summary>
    private Transform               cameraTransform;
    /// <summary>
    /// Cleared once selfCursorRemoveTime has passed; nothing here sets it back, so the own cursor
    /// stays hidden for the rest of the level.
    /// </summary>
    public bool                     selfCursorVisible = true;
    //ending
    public Animator                 multiplayerEndAnimator;
    public GameObject               multiplayerEndObj;
    public RawImage                 endingUserPicture;
    public Text                     endingUserName;
    public Text                     endingCoinCount;
    public Text                     endingSafeCoin;
    public Text                     endingSelfName;
    public Text                     endingSelfCountry;
    public Text                     endingSelfWins;
    public RawImage                 endingSelfImage;
    public RawImage                 endingSelfCarPicture;
    public GameObject               endingSelfWin;
    public Text                     endingSelfTime;
    public GameObject               endingSelfWinBorder;
    public GameObject               endingSelfFlag;
    public GameObject               endingSelfNewHighScore;
    public ParticleSystem           endingSelfParticle;
    public CarStatBars              endingSelfStats;
    public Text                     endingOpponentName;
    public Text                     endingOpponentCountry;
    public Text                     endingOpponentWins;
    public RawImage                 endingOpponentImage;
    public RawImage                 endingOpponentCarPicture;
    public GameObject               endingOpponentWin;
    public Text                     endingOpponentTime;
    public GameObject               endingOpponentWinBorder;
    public GameObject               endingOpponentFlag;
    public ParticleSystem           endingOpponentParticle;
    public CarStatBars              endingOpponentStats;

    /// <summary>
    /// Sets the store-forwarding flag and marks the connection as out of game before loading the
    /// main menu, so the menu scene starts with both already set.
    /// </summary>
    public void buttonAddCoinsClicked()
    {
        ApplicationController.shouldForwardToStore = true;
        LoadingController.display();
        MultiplayerConnection.isInGame = false;
        Application.LoadLevel("mainmenu");
    }

    /// <summary>
    /// Logs win or loss with the room name, then hands the rest of the ending sequence to
    /// EndingAnimationEnumerator.
    /// </summary>
    public void DisplayEndingAnimation(bool didWin) {
        CyraRex.Analytics.LogEvent("Multiplayer", didWin ? "Win" : "Lose", "Room: " + MultiplayerConnection.SelectedRoomType.Name);
        StartCoroutine(EndingAnimationEnumerator(didWin));
    }

    public IEnumerator EndingAnimationEnumerator(bool didWin) {
        // The pot is twice the room bet, so a bet of 500 gives 1000. Both balances are captured
        // before addCoins, so the count-up runs from the old balance to old plus pot; with 5000
        // coins that is 5000 to 6000.
        int totalCoins = MultiplayerConnection.SelectedRoomType.Bet * 2;
        int oldSelfCoins = DataController.instance.coins;
        int totalSelfCoins = DataController.instance.coins + totalCoins;
        
        // Only a win changes the balance and the win count here; a loss leaves both as they were.
        if (didWin) {
            DataController.instance.addCoins(totalCoins, DataController.CoinTransactionType.MULTIPLAYERWIN);
            DataController.instance.wins ++;
        }
        // Runs after the win has been counted, so the wins label already includes this race; the
        // coin labels it writes are overwritten by the count-up loop below.
        UpdateEndingScreenContents(didWin);
        Adunion4Unity.Instance.ShowBanner("2");
        multiplayerEndObj.SetActive(true);
        multiplayerEndAnimator.Play("multiplayerEndAnimation");
        
        yield return new WaitForSeconds(1f);
        
        // Without recording, the match is saved with no replay buffers. With recording, the car
        // and event buffers are flattened into byte arrays first, and the recording flag is
        // cleared after the save.
        if (!GameController.isRecording) {
            MultiplayerConnection.Instance.SaveGame(null, null, didWin, true);
        }
        else {
            // The array holds four bytes per car-data element, and BlockCopy copies that many raw
            // bytes from the start of the array; 300 elements give 1200 bytes.
            byte[] carPositions = new byte[GameController.multiplayerDataCar.ToArray().Length * 4];
            Buffer.BlockCopy(GameController.multiplayerDataCar.ToArray(), 0, carPositions, 0, carPositions.Length);
            
            var data = GameController.multiplayerDataEvents.ToArray();
            // Each event serializes to an 11-byte record stored back to back at offset i * 11.
            // With three events the buffer is 33 bytes and the third starts at byte 22.
            byte[] ingameData = new byte[data.Length * 11];
            for (int i = 0; i < data.Length; i++) {
                Buffer.BlockCopy(data[i].Serialize(), 0, ingameData, i * 11, 11);
            }
            
            MultiplayerConnection.Instance.SaveGame(carPositions, ingameData, didWin, true);
            GameController.isRecording = false;
        }
        
        MenuSoundController.instance.playFromPool(didWin ? AudioType.MULTIPLAYER_WIN : AudioType.MULTIPLAYER_LOSE);
        
        yield return new WaitForSeconds(1f);
        
        // Particles play on the winner's side of the ending screen.
        if (!didWin) {
            endingOpponentParticle.Play();
        }
        else {
            endingSelfParticle.Play();
        }
        MenuSoundController.instance.playFromPool(AudioType.COIN_COUNTING_LONG);
        
        // Over 2.5 seconds, the pot label falls from the pot to 0 and, on a win, the balance label
        // rises from old to new. Mathf.Lerp clamps t to 0..1. At 1.25 s with a pot of 1000 and
        // 5000 coins, the labels read 500 and 5500.
        float start = Time.time;
        float duration = 2.5f;
        float end = start + duration;
        while(Time.time < end) {
            endingSafeCoin.text = Mathf.Lerp(totalCoins, 0, (Time.time - start) / duration).ToString("N0");
            if (didWin)
                endingCoinCount.text = Mathf.Lerp(oldSelfCoins, totalSelfCoins, (Time.time - start) / duration).ToString("N0");
            yield return new WaitForEndOfFrame();
        }
        
        // The loop can end on a frame before t reaches 1, so the final values are written
        // explicitly.
        endingSafeCoin.text = "0";
        if (didWin)
            endingCoinCount.text = totalSelfCoins.ToString("N0");
        
        if (DataController.instance.shouldDisplayInterstitialsForMulti) {
            ApplicationController.displayInterstitial();
        }
    }

    /// <summary>
    /// Each texture is replaced only when the source texture exists; otherwise the image keeps
    /// whatever texture it had.
    /// </summary>
    void SetAvatarImages() {
        if (null != ApplicationController.playerImageTexture) {
            selfCursorPicImage.texture = ApplicationController.playerImageTexture;
            selfImage.texture = ApplicationController.playerImageTexture;
        }

        if (null != MultiplayerConnection.GameData.Opponent.PictureTexture) {
            opponentCursorPicImage.texture = MultiplayerConnection.GameData.Opponent.PictureTexture;
            oppponentImage.texture = MultiplayerConnection.GameData.Opponent.PictureTexture;
        }
    }

    /// <summary>
    /// A distance race shows the distance labels and hides the score labels and multiplier
    /// backgrounds. A score race does the reverse and leaves the multiplier widgets to
    /// ToggleMultiplier.
    /// </summary>
    void SetGameType() {
        if (MultiplayerConnection.SelectedRoomType.TargetDistance > 0) {
            selfScoreContainer.SetActive(false);
            opponentScoreContainer.SetActive(false);
            
            selfDistanceContainer.SetActive(true);
            opponentDistanceContainer.SetActive(true);
            
            selfMultiplierBG.gameObject.SetActive(false);
            opponentMultiplierBG.gameObject.SetActive(false);
        }
        else {
            selfScoreContainer.SetActive(true);
            opponentScoreContainer.SetActive(true);
            
            selfDistanceContainer.SetActive(false);
            opponentDistanceContainer.SetActive(false);
        }
    }

    void SetPlayerNames() {
        selfName.text = DataController.instance.username;
        opponentName.text = MultiplayerConnection.GameData.Opponent.Name;
    }

    void SetProgressCars() {
        progressSelfCar.texture = MultiplayerConnection.SelfCarTopPicture;
        
        progressOpponentCar.texture = MultiplayerConnection.OpponentCarTopPicture;
    }

    // Use this for initialization
    void Start () {
        // Outside multiplayer the component disables itself, so Update and the cursor and score
        // logic never run.
        if (ApplicationController.gameType != GameType.MULTIPLAYER) {
            enabled = false;
            return;
        }

        multiplayerContainer.SetActive(true);
        cameraTransform = Camera.main.transform;
        SetGameType();
        SetAvatarImages();
        SetProgressCars();
        SetPlayerNames();
        notificationsContainer.anchoredPosition = new Vector2(0f, -296f);
    }

    /// <summary>
    /// self chooses the player's widgets or the opponent's. Storing the flag along with the
    /// visibility lets UpdateMultipliers tell when the state changes.
    /// </summary>
    void ToggleMultiplier(bool self, bool isActive) {
        if (self) {
            selfScoreMultiplierIsActive = isActive;
            selfMultiplierFG.enabled = isActive;
            selfMultiplierBG.enabled = isActive;
            selfMultiplierText.enabled = isActive;
        }
        else {
            opponentScoreMultiplierIsActive = isActive;
            opponentMultiplierFG.enabled = isActive;
            opponentMultiplierBG.enabled = isActive;
            opponentMultiplierText.enabled = isActive;
        }
    }

    // Update is called once per frame
    void Update () {
        // Order within a frame: cursors first, then progress markers, then labels and panel order.
        UpdateAvatars();
        UpdateProgress();
        UpdateScores();
    }

    /// <summary>
    /// Moves a car's screen cursor and turns it into an arrow when the car is off screen. A z
    /// before the near edge is pulled onto it (changeZ), and a z past the far edge is pulled back
    /// to it. Both cases, and a viewport x outside 0..1, switch on the arrow. The viewport point is
    /// taken one unit above the car.
    /// </summary>
    void UpdateAvatar(RectTransform cursorRect, RectTransform cursorPicRect, Vector3 position, float cameraNearZ, float cameraFarZ) {
        bool arrowVisible = false;
        bool hideBehindFar = false;
        bool changeZ = false;
        if (position.z < cameraNearZ) {
            arrowVisible = true;
            position.z = cameraNearZ;
            changeZ = true;
        }
        if (position.z > cameraFarZ) {
            hideBehindFar = true;
            arrowVisible = true;
            position.z = cameraFarZ;
        }
        Vector3 viewportPoint = Camera.main.WorldToViewportPoint(position + new Vector3(0f, 1f, 0f));
        if (viewportPoint.x < 0f || viewportPoint.x > 1f) {
            arrowVisible = true;
        }
        if (arrowVisible) {
            // A car beyond the far edge gets a fixed 180° rotation instead of an angle computed
            // from its screen direction.
            if (hideBehindFar)
            {
                cursorRect.localEulerAngles = new Vector3(0f, 0f, 180f);
                cursorPicRect.eulerAngles = Vector3.zero;
            }
            else
            {
                // Angle of the point from the screen centre, converted to degrees by 57.29578 and
                // offset by 180. A point at viewport (1, 0.5) gives 90°, so the rotation is -90 +
                // 180 = 90. Resetting the picture's world rotation keeps it upright while the
                // arrow turns.
                float angle = Mathf.Atan2(viewportPoint.x - 0.5f, viewportPoint.y - 0.5f);
                cursorRect.localEulerAngles = new Vector3(0f, 0f, -angle * 57.29578f + 180f);
                cursorPicRect.eulerAngles = Vector3.zero;
            }
        }
        else {
            cursorRect.localEulerAngles = Vector3.zero;
            cursorPicRect.eulerAngles = Vector3.zero;
        }

        // Only x is clamped, which keeps the cursor on screen horizontally; y is used as computed.
        viewportPoint.x = Mathf.Clamp(viewportPoint.x, 0f, 1f);
        cursorRect.anchorMin = viewportPoint;
        cursorRect.anchorMax = viewportPoint;
        // Scale is 30 divided by the distance to the camera, clamped to 0.6..1. A distance of 60
        // gives 0.5, clamped to 0.6; a distance of 20 gives 1.5, clamped to 1.
        cursorRect.localScale = Mathf.Clamp(30f / viewportPoint.z, 0.6f, 1f) * Vector3.one;
        if (changeZ) {
            // A cursor pulled to the near edge is lifted by sin(k) * 45, where k is how far its
            // rotation from 0 exceeds 45°. A rotation of 180 gives k = 135 and a lift of about
            // 31.8; 30 gives k = 0 and no lift. When changeZ is false, anchoredPosition keeps its
            // previous value.
            float k = Mathf.Max(Mathf.Abs(Mathf.DeltaAngle(cursorRect.localEulerAngles.z, 0f)) - 45f, 0f);
            cursorRect.anchoredPosition = new Vector2(0f, Mathf.Sin(k * 0.01745329f) * 45f);
        }
    }

    void UpdateAvatars() {
        // World z where the bottom edge of the view reaches the plane one unit above ground. That
        // ray is 90 - pitch - fov/2 degrees from vertical. With pitch 30, fov 60 and the camera 10
        // units above that plane, the ray is 30° from vertical and nearZ = camera z + 10 * tan 30°
        // ≈ camera z + 5.77.
        float cameraNearZ = Mathf.Tan((90f - cameraTransform.eulerAngles.x - Camera.main.fieldOfView / 2f) * 0.01745329f) * (cameraTransform.position.y - 1f) + cameraTransform.position.z;
        float cameraFarZ = float.PositiveInfinity;
        // The far limit exists only when the top edge of the view points below horizontal (pitch
        // above half the FOV). Otherwise it stays infinite and no car counts as beyond it. With
        // pitch 40 and fov 60, the top ray is 80° from vertical, giving farZ ≈ camera z + 56.7 for
        // a height of 10.
        if (cameraTransform.eulerAngles.x - Camera.main.fieldOfView / 2f > 0f) {
            cameraFarZ = Mathf.Tan((90f - cameraTransform.eulerAngles.x + Camera.main.fieldOfView / 2f) * 0.01745329f) * (cameraTransform.position.y - 1f) + cameraTransform.position.z;
        }
        // The own cursor is still positioned on the frame it is hidden; after that only the
        // opponent cursor is updated.
        if (selfCursorVisible) {
            if (Time.timeSinceLevelLoad > selfCursorRemoveTime) {
                selfCursorVisible = false;
                selfCursorRect.gameObject.SetActive(false);
            }
            UpdateAvatar(selfCursorRect, selfCursorPicRect, GameController.carController.getPosition(), cameraNearZ, cameraFarZ);
        }
        UpdateAvatar(opponentCursorRect, opponentCursorPicRect, GameController.opponentController.getPosition(), cameraNearZ, cameraFarZ);
    }

    /// <summary>
    /// Fills every ending-screen field from the player's data, the opponent's data and
    /// GameController results. It is called before the ending screen is activated.
    /// </summary>
    void UpdateEndingScreenContents(bool didWin) {
        if (null != ApplicationController.playerImageTexture){
            endingUserPicture.texture = ApplicationController.playerImageTexture;
            endingSelfImage.texture = ApplicationController.playerImageTexture;
        }

        if (null != MultiplayerConnection.GameData.Opponent.PictureTexture) {
            endingOpponentImage.texture = MultiplayerConnection.GameData.Opponent.PictureTexture;
        }

        endingSafeCoin.text = (MultiplayerConnection.SelectedRoomType.Bet * 2).ToString("N0");

        endingUserName.text = DataController.instance.username;
        endingCoinCount.text = DataController.instance.coins.ToString("N0");

        endingSelfName.text = DataController.instance.username;
        endingOpponentName.text = MultiplayerConnection.GameData.Opponent.Name;

        endingSelfWins.text = DataController.instance.wins.ToString();
        endingOpponentWins.text = MultiplayerConnection.GameData.Opponent.Wins.ToString("N0");

        // A race ended by the player's crash sets no best time; otherwise the record badge only
        // appears when this call reports a new best.
        if (GameController.carController.carStatus != CarStatus.CRASHED && DataController.instance.setHighScoreForDistance(MultiplayerConnection.SelectedRoomType.TargetDistance, GameController.multiplayerSelfFinishTime)) {
            endingSelfNewHighScore.SetActive(true);
        }

        // Finish times are in seconds and are shown as minutes:seconds:hundredths, so 83.456 s
        // becomes "01:23:45".
        TimeSpan tsSelf = TimeSpan.FromMilliseconds(GameController.multiplayerSelfFinishTime * 1000);
        endingSelfTime.text = string.Format("{0:00}:{1:00}:{2:00}", tsSelf.Minutes, tsSelf.Seconds, tsSelf.Milliseconds / 10);

        TimeSpan tsOpponent = TimeSpan.FromMilliseconds(GameController.multiplayerOpponentFinishTime * 1000);
        endingOpponentTime.text = string.Format("{0:00}:{1:00}:{2:00}", tsOpponent.Minutes, tsOpponent.Seconds, tsOpponent.Milliseconds / 10);

        endingSelfCountry.text = ApplicationController.instance.syncedData.countryName;
        endingOpponentCountry.text = MultiplayerConnection.GameData.Opponent.Country;

        endingSelfCarPicture.texture = MultiplayerConnection.SelfCarPicture;
        endingOpponentCarPicture.texture = MultiplayerConnection.OpponentCarPicture;

        // The win badge, border and flag appear on exactly one side, chosen by didWin.
        endingSelfWin.SetActive(didWin);
        endingSelfWinBorder.SetActive(didWin);
        endingSelfFlag.SetActive(didWin);

        endingOpponentWin.SetActive(!didWin);
        endingOpponentWinBorder.SetActive(!didWin);
        endingOpponentFlag.SetActive(!didWin);

        // Each bar's fill is the stat divided by the game-wide top value, so a max speed of 150
        // against a top of 300 fills half the bar. The FG bars use the base model's stats, and the
        // UG bars use the values in the connection's car data.
        CarData selfCarData = ApplicationController.getCarWithModel(MultiplayerConnection.CarData.CarModel);
        endingSelfStats.maxSpeedFG.fillAmount = selfCarData.maxSpeed / Constants.topMaxSpeed;
        endingSelfStats.accelerationFG.fillAmount = selfCarData.acceleration / Constants.topAcceleration;
        endingSelfStats.handlingFG.fillAmount = selfCarData.handling / Constants.topHandling;
        endingSelfStats.brakingFG.fillAmount = selfCarData.braking / Constants.topBraking;
        endingSelfStats.nitroFG.fillAmount = selfCarData.nitro / Constants.topNitro;
        endingSelfStats.maxSpeedUG.fillAmount = MultiplayerConnection.CarData.MaxSpeed / Constants.topMaxSpeed;
        endingSelfStats.accelerationUG.fillAmount = MultiplayerConnection.CarData.Acceleration / Constants.topAcceleration;
        endingSelfStats.handlingUG.fillAmount = MultiplayerConnection.CarData.Handling / Constants.topHandling;
        endingSelfStats.brakingUG.fillAmount = MultiplayerConnection.CarData.Braking / Constants.topBraking;
        endingSelfStats.nitroUG.fillAmount = MultiplayerConnection.CarData.Nitro / Constants.topNitro;
        
        CarData opponentCarData = ApplicationController.getCarWithModel(MultiplayerConnection.OpponentCarData.CarModel);
        endingOpponentStats.maxSpeedFG.fillAmount = opponentCarData.maxSpeed / Constants.topMaxSpeed;
        endingOpponentStats.accelerationFG.fillAmount = opponentCarData.acceleration / Constants.topAcceleration;
        endingOpponentStats.handlingFG.fillAmount = opponentCarData.handling / Constants.topHandling;
        endingOpponentStats.brakingFG.fillAmount = opponentCarData.braking / Constants.topBraking;
        endingOpponentStats.nitroFG.fillAmount = opponentCarData.nitro / Constants.topNitro;
        endingOpponentStats.maxSpeedUG.fillAmount = MultiplayerConnection.OpponentCarData.MaxSpeed / Constants.topMaxSpeed;
        endingOpponentStats.accelerationUG.fillAmount = MultiplayerConnection.OpponentCarData.Acceleration / Constants.topAcceleration;
        endingOpponentStats.handlingUG.fillAmount = MultiplayerConnection.OpponentCarData.Handling / Constants.topHandling;
        endingOpponentStats.brakingUG.fillAmount = MultiplayerConnection.OpponentCarData.Braking / Constants.topBraking;
        endingOpponentStats.nitroUG.fillAmount = MultiplayerConnection.OpponentCarData.Nitro / Constants.topNitro;
    }

    /// <summary>
    /// Widgets switch on when a multiplier goes above 1 and off when it drops below 2, acting only
    /// on a change of state. While active, the fill shows the share of time left and the label
    /// reads, for example, "x3".
    /// </summary>
    void UpdateMultipliers() {
        if (!selfScoreMultiplierIsActive && GameController.selfScoreMultiplier > 1) {
            ToggleMultiplier(true, true);
        }
        else if (selfScoreMultiplierIsActive && GameController.selfScoreMultiplier < 2) {
            ToggleMultiplier(true, false);
        }
        if (selfScoreMultiplierIsActive) {
            selfMultiplierFG.fillAmount = GameController.getSelfScoreMultiplierTimeLeftPercent();
            selfMultiplierText.text = "x" + GameController.selfScoreMultiplier;
        }

        if (!opponentScoreMultiplierIsActive && GameController.opponentScoreMultiplier > 1) {
            ToggleMultiplier(false, true);
        }
        else if (opponentScoreMultiplierIsActive && GameController.opponentScoreMultiplier < 2) {
            ToggleMultiplier(false, false);
        }
        if (opponentScoreMultiplierIsActive) {
            opponentMultiplierFG.fillAmount = GameController.getOpponentScoreMultiplierTimeLeftPercent();
            opponentMultiplierText.text = "x" + GameController.opponentScoreMultiplier;
        }
    }

    /// <summary>
    /// Rewrites only the opponent's time label, in the same format as UpdateEndingScreenContents,
    /// for when the opponent's finish time changes after the ending screen was filled.
    /// </summary>
    public void UpdateOpponentFinishTime() {
        TimeSpan tsOpponent = TimeSpan.FromMilliseconds(GameController.multiplayerOpponentFinishTime * 1000);
        endingOpponentTime.text = string.Format("{0:00}:{1:00}:{2:00}", tsOpponent.Minutes, tsOpponent.Seconds, tsOpponent.Milliseconds / 10);
    }

    /// <summary>
    /// Markers sit at x 0.25 for the player and 0.75 for the opponent, with y the fraction of the
    /// target reached; 250 of a 1000 target places the marker at 0.25. The fraction is not clamped.
    /// </summary>
    void UpdateProgress() {
        float selfProgress = 0f;
        float opponentProgress = 0f;
        if (MultiplayerConnection.SelectedRoomType.TargetDistance > 0) {
            selfProgress = GameController.carController.getDistance() / MultiplayerConnection.SelectedRoomType.TargetDistance;
            opponentProgress = GameController.opponentController.getDistance() / MultiplayerConnection.SelectedRoomType.TargetDistance;
        }
        else {
            selfProgress = GameController.selfScore / MultiplayerConnection.SelectedRoomType.TargetPoint;
            opponentProgress = GameController.opponentScore / MultiplayerConnection.SelectedRoomType.TargetPoint;
        }
        Vector2 anchor = new Vector2(0.25f, selfProgress);
        progressSelf.anchorMax = anchor;
        progressSelf.anchorMin = anchor;
        anchor = new Vector2(0.75f, opponentProgress);
        progressOpponent.anchorMax = anchor;
        progressOpponent.anchorMin = anchor;
    }

    /// <summary>
    /// A distance race shows each distance capped at the target with two decimals; a score race
    /// shows whole-number scores and refreshes the multipliers. In both modes the leader's panel
    /// goes to y -15 and the other to -79, and a tie keeps the player on top.
    /// </summary>
    void UpdateScores() {
        if (MultiplayerConnection.SelectedRoomType.TargetDistance > 0) {
            float trackDistance = GameController.carController.getDistance();
            float opponentTrackDistance = GameController.opponentController.getDistance();
            // Logs the target and opponent distances on every frame of a distance race.
            Debug.Log("Target Distance: " + (float)MultiplayerConnection.SelectedRoomType.TargetDistance);
            Debug.Log("Opponent Distance: " + opponentTrackDistance);
            selfDistance.text = string.Format("{0:0.00}", Mathf.Min(trackDistance, MultiplayerConnection.SelectedRoomType.TargetDistance));
            opponentDistance.text = string.Format("{0:0.00}", Mathf.Min(opponentTrackDistance, MultiplayerConnection.SelectedRoomType.TargetDistance));
            if (opponentTrackDistance > trackDistance) {
                selfMainContainer.anchoredPosition = new Vector2(0f, -79f);
                opponentMainContainer.anchoredPosition = new Vector2(0f, -15f);
            }
            else {
                selfMainContainer.anchoredPosition = new Vector2(0f, -15f);
                opponentMainContainer.anchoredPosition = new Vector2(0f, -79f);
            }
        }
        else {
            float trackScore = GameController.selfScore;
            float opponentTrackScore = GameController.opponentScore;
            selfScore.text = string.Format("{0:0}", trackScore);
            opponentScore.text = string.Format("{0:0}", opponentTrackScore);
            if (opponentTrackScore > trackScore) {
                selfMainContainer.anchoredPosition = new Vector2(0f, -79f);
                opponentMainContainer.anchoredPosition = new Vector2(0f, -15f);
            }
            else {
                selfMainContainer.anchoredPosition = new Vector2(0f, -15f);
                opponentMainContainer.anchoredPosition = new Vector2(0f, -79f);
            }
            UpdateMultipliers();
        }
    }
}
