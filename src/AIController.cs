/*
 * Runs one traffic car per component and keeps a static list of achievements waiting to be
 * unlocked. Each frame the car moves along z, slows behind a slower car ahead, and may move one
 * lane sideways. It tests overlap with the player's car as 2D rectangles and awards near-pass
 * scores. A shared traffic controller supplies lane x positions and neighbouring cars, and outside
 * multiplayer it takes the car back once it leaves a window around the player or finishes its
 * crash blinking. Setup must run before the car is active, because Update and LateUpdate read the
 * player's car and transform that Setup caches.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
public class AIController : MonoBehaviour
{
    public Transform aiTransform,lightProbeAnchor;
    /// <summary>
    /// Half extents of the car's footprint, used by the collision rectangle, the gizmo, bumper gaps
    /// and the near-pass threshold.
    /// </summary>
    public float halfLength,halfWidth;
    [System.NonSerialized]
    public int currentLaneIndex;
    [System.NonSerialized]
    public bool isSameDirection = true;
    public bool canSwitchLane = true;
    [System.NonSerialized]
    public bool isColliderEnabled = true;
    /// <summary>
    /// X position where the current lane change started; the lane-change coroutine interpolates
    /// from here.
    /// </summary>
    float previousLanePosition;
    Transform playerTransform;
    [System.NonSerialized]
    public TrafficController trafficController;
    
    CarController carController;
    [System.NonSerialized]
    public float speed;
    [System.NonSerialized]
    public bool didSwitchLane;
    public AIType type;
    [System.NonSerialized]
    public bool willSwitchLane;
    [System.NonSerialized]
    public bool isActive;

    bool _canBlink;

    bool _isCrashed;

    int checkFrontCarTimer;
    [System.NonSerialized]
    public float yRotation;

    public AudioType hornType;
    [System.NonSerialized]
    public bool canGiveScore=true;

    #region
    public Transform[] tireTransforms;
    public Transform shadowTransform;
    #endregion
    AIController frontCar;
    [System.NonSerialized]
    public float currentBlinkDuration;
    [System.NonSerialized]
    public float totalBlinkDuration;
    public MeshRenderer[] renderers;
    public Renderer blinkerLeft,blinkerRight,stopsLeft,stopsRight;
    /// <summary>
    /// Time the crash began, used as the phase origin for the hazard blinkers.
    /// </summary>
    float signalsBeginTime;
    float laneChangeDuration=3;
    float laneChangeMovementBeginTime;
    /// <summary>
    /// Half period of every blinker cycle: on for 0.3 s, then off for 0.3 s.
    /// </summary>
    float blinkerDuration = 0.3f;
    bool isPlayerBehind;
    bool isColliding;

    #region Multiplayer
    public int multiplayerIndex;
    /// <summary>
    /// Each crash in multiplayer appends the car's multiplayerOffset at that moment.
    /// </summary>
    public List<int> multiplayerCrashedOffsets = new List<int>();
    public float multiplayerPositionMin, multiplayerPositionMax;
    public float multiplayerSinOffset;
    public int multiplayerOffset;
    #endregion
    #region Variables
    /// <summary>
    /// Footprint in the x–z plane, with world z stored as the rect's y. For example, halfWidth 1
    /// and halfLength 2 at (3, 0, 10) give x 2..4 and y 8..12.
    /// </summary>
    public Rect rect {
        get {
            return new Rect(aiTransform.position.x - halfWidth, aiTransform.position.z-halfLength, halfWidth * 2, halfLength*2);
                    
        }
    }
    /// <summary>
    /// Each renderer on/off state lasts just over 0.1 s while blinking, and blinking lasts 1 s in
    /// total.
    /// </summary>
    float singleblinkDuration=0.1f,invulnerableDuration = 1f;
    float positionZ;
    float distanceX;
    float playerPositionZ;
    float distanceToPlayer;
    bool isPlayerFront=true;
    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.yellow;
        // The 1.5-high box is raised by 0.75 so its base sits at the car's origin height.
        Gizmos.DrawWireCube(transform.position + new Vector3(0,0.75f,0), new Vector3(halfWidth*2, 1.5f, halfLength*2));
    }

    /// <summary>
    /// Side of the player's car last reported; NONE means not touching. It separates enter from
    /// stay and decides when an exit is sent.
    /// </summary>
    CollisionType lastCollision=CollisionType.NONE;
    #endregion
    #region Setup
    /// <summary>
    /// Oncoming cars are turned 180 degrees about y and their shadow's local x scale is negated.
    /// </summary>
    public void setSameDirection(bool isSame)
    {
        isSameDirection = isSame;
        if(isSame)
        {
            aiTransform.eulerAngles = new Vector3(0, 0, 0);
            shadowTransform.localScale = Vector3.one;
        }
        else
        {
            aiTransform.eulerAngles = new Vector3(0, 180, 0);
            shadowTransform.localScale = new Vector3(-1,1,1);
        }
    }
    /// <summary>
    /// Caches the player's car, detaches the light probe anchor into world space and parks it at
    /// the light zone. Blinking is enabled only when both blinker renderers are assigned, and tire
    /// spinning only at quality level 2.
    /// </summary>
    public void Setup()
    {
        carController = GameController.carController;
        playerTransform = GameController.carController.transform;
        aiTransform = transform;
        lightProbeAnchor.parent = null;
        lightProbeAnchor.position = LevelController.instance.lightZoneTransform.position;
        renderer.sharedMaterial.shader = Shader.Find("Mobile/Diffuse");

        if(blinkerLeft!=null && blinkerRight!=null)
        {
            _canBlink = true;
        }
        if (DataController.instance.qualityLevel == 2)
        {
            shouldTiresRotate = true;
        }
    }
    #endregion
    /// <summary>
    /// Tweens the detached light probe anchor to the dark zone over 0.15 s; enterLightZone does the
    /// reverse.
    /// </summary>
    public void enterDarkZone()
    {
        Go.to(lightProbeAnchor, 0.15f, new GoTweenConfig().position(LevelController.instance.darkZoneTransform.position));
    }
    public void enterLightZone()
    {
        Go.to(lightProbeAnchor, 0.15f, new GoTweenConfig().position(LevelController.instance.lightZoneTransform.position));
        
    }
    bool shouldTiresRotate;
    void Update()
    {
        if (isActive)
        {
            if (shouldTiresRotate)
            {
                // Exactly four tires are rotated, so tireTransforms needs at least four entries.
                for (int i = 0; i < 4; i++)
                {
                    // Tires turn about x at speed × 20 degrees per second.
                    tireTransforms[i].Rotate(speed * Time.deltaTime * 20, 0,0);
                }
            }

            // In multiplayer the car is moved here only after it has crashed.
            if (ApplicationController.gameType != GameType.MULTIPLAYER || isCrashed)
            {
                Vector3 p = aiTransform.position;
                if (isSameDirection)
                {
                    // Speed is scaled by 0.52 into units per second, so a speed of 100 moves the
                    // car 52 units per second.
                    p.z += speed * Time.deltaTime * 0.52f;
                }
                else {
                    p.z -= speed * Time.deltaTime * 0.52f;
                }
                aiTransform.position = p;
            }
            positionZ = aiTransform.position.z;
            playerPositionZ = playerTransform.position.z;
            // Larger-z end of the car (its front bumper when same-direction) relative to the player.
            // Below -0.5, that end is at least 0.5 behind the player's position.
            distanceToPlayer = (positionZ - playerPositionZ) + halfLength;
            if (ApplicationController.gameType != GameType.MULTIPLAYER)
            {
                checkFrontCar();
                if (isSameDirection)
                    handleLaneChange();
                // Keeps the car only within 15 units behind to 225 ahead of the player; outside
                // that it goes back to the pool and the rest of the frame is skipped.
                if (aiTransform.position.z < playerTransform.position.z - 15 || aiTransform.position.z > playerTransform.position.z + 225)
                {
                    trafficController.makeReusable(this);
                    return;
                }
            }
            if(isCrashed)
            {
                // Decelerates by 20 per second and clamps at zero, while same-direction cars spin
                // and drift sideways.
                if (speed > 0)
                {
                    speed = Mathf.Max(0,speed - Time.deltaTime* 20);
                    if(isSameDirection)
                    {
                        aiTransform.Rotate(new Vector3(0, yRotation * 5 * Time.deltaTime, 0));
                        aiTransform.position += new Vector3(yRotation * Time.deltaTime, 0, 0);
                    }

                }
                // Blinking starts at once in multiplayer, or when the car slows below 5 or leaves
                // x between -6 and 6. The return skips near-pass scoring.
                if (ApplicationController.gameType == GameType.MULTIPLAYER || speed < 5 || aiTransform.position.x > 6 || aiTransform.position.x < -6)
                {
                    if (currentBlinkDuration > singleblinkDuration)
                    {
                        int countRenderers = renderers.Length;
                        for (int i = 0; i < countRenderers; i++)
                        {
                            renderers[i].enabled = !renderers[i].enabled;
                        }
                        currentBlinkDuration = 0;
                    }
                    currentBlinkDuration += Time.deltaTime;
                    totalBlinkDuration += Time.deltaTime;
                    // After 1 s of blinking the car is released outside multiplayer, and any open
                    // contact with the player is closed so the player's car does not stay in a
                    // colliding state.
                    if (totalBlinkDuration >= invulnerableDuration)
                    {
                        if (ApplicationController.gameType != GameType.MULTIPLAYER)
                            trafficController.makeReusable(this);
                        if (lastCollision != CollisionType.NONE)
                        {
                            lastCollision = CollisionType.NONE;
                            carController.AIColliderExit();
                        }
                    }
                    return;
                }
                else
                {
                    if (_canBlink)
                    {
                        // Both blinkers flash in phase with the crash start. At 0.7 s, 0.7 % 0.6 =
                        // 0.1, which is under 0.3, so they are on.
                        float currTime = Time.time - signalsBeginTime;
                        if (currTime % (blinkerDuration * 2) < blinkerDuration)
                        {
                            blinkerLeft.enabled = true;
                            blinkerRight.enabled = true;
                        }
                        else
                        {
                            blinkerLeft.enabled = false;
                            blinkerRight.enabled = false;
                        }
                    }
                }

            }
            // Scored at most once per car, because canGiveScore is cleared even when the pass is
            // wide. It requires the player above 100 in a normal state outside free ride, the car
            // at positive z, and the car already passed.
            if (carController.currentSpeed > 100 && ApplicationController.gameType != GameType.FREE_RIDE && carController.carStatus == CarStatus.NORMAL && canGiveScore && positionZ > 0 && distanceToPlayer < -0.5f)
            {
                distanceX = Mathf.Abs((aiTransform.position.x - playerTransform.position.x));
                canGiveScore = false;
                // The threshold is the two half widths plus a 0.8 margin; with both half widths at
                // 1, centres must be under 2.8 apart. The sign is +1 when this car is at larger x.
                if (distanceX < halfWidth + carController.halfWidth + 0.8f)
                {
                    if (aiTransform.position.x>playerTransform.position.x)
                    {
                        GameController.playerMadeNearPass(1f);
                    }
                    else
                    {
                        GameController.playerMadeNearPass(-1f);
                    }
                    SoundController.instance.playFromPool(AudioType.NEAR_PASS);
                }

            }
        }
    }
    /// <summary>
    /// Setting true records the hazard blinking phase and, in multiplayer, logs the offset; setting
    /// false resets no blink timers.
    /// </summary>
    public bool isCrashed
    {
        get
        {
            return _isCrashed;
        }
        set {
            _isCrashed = value;
            if(value)
            {
                signalsBeginTime = Time.time;
                if(ApplicationController.gameType==GameType.MULTIPLAYER)
                {
                    multiplayerCrashedOffsets.Add(multiplayerOffset);
                }
            }
        }
    }
    #region Traffic
    /// <summary>
    /// Runs after every Update has moved the cars; cars slower than 6 skip the overlap test.
    /// </summary>
    void LateUpdate()
    {
        if(isActive && speed>=6)            
            checkCollisions();
    }
    public void switchSignals(bool isOn)
    {
        if(blinkerLeft!=null)
        {
            blinkerLeft.enabled = isOn;
            blinkerRight.enabled = isOn;
        }
    }

    bool isCollidingFrontCar(AIController otherCar)
    {
        return (aiTransform.position.z + halfLength >= otherCar.transform.position.z - otherCar.halfLength);
    }
    /// <summary>
    /// Writes only on a change, using the left lamp's state for both lamps.
    /// </summary>
    public void switchStops(bool isOn)
    {
        if(stopsLeft.enabled!=isOn)
        {
            stopsLeft.enabled = isOn;
            stopsRight.enabled = isOn;
        }
    }

    #endregion
    /// <summary>
    /// Asks the traffic controller for the car ahead. When that car is slower, the bumper-to-bumper
    /// gap is measured in this car's driving direction. Brake lights switch off when the car ahead
    /// is not slower, and are left unchanged when it is slower but 25 or more away.
    /// </summary>
    void checkFrontCar()
    {
        frontCar = trafficController.getNextCar(this);
        if (frontCar != null)
        {
            if (frontCar.speed < speed)
            {
                float dist;
                if (isSameDirection)
                {
                    dist = frontCar.aiTransform.position.z - frontCar.halfLength - aiTransform.position.z - halfLength;
                }
                else
                {
                    dist = aiTransform.position.z - frontCar.halfLength - frontCar.aiTransform.position.z - halfLength;
                }
                if (dist < 25)
                {
                    // Eases toward 3 below the front car's speed with weight 10/(10 + 10·gap): a
                    // gap of 0 snaps fully, a gap of 9 moves 10 %, and a negative gap is clamped
                    // to full weight.
                    speed = Mathf.Lerp(speed, frontCar.speed-3, 10/(10+Mathf.Max(0,dist * 10)));
                    switchStops(true);
                }
            }
            else
            {
                switchStops(false);
            }
        }
    }

    /// <summary>
    /// a and b are the x overlaps and c and d the z overlaps. The hit side is taken along the axis
    /// of smaller penetration. With the player at x 0..2, y 0..4 and this car at x 1.5..3.5, y
    /// 3..7, a = 0.5 and d = 1, so it is a side hit. This car's centre x 2.5 exceeds 1, so the side
    /// is RIGHT.
    /// </summary>
    void checkCollisions()
    {
        if (isColliderEnabled)
        {
            if (rect.Overlaps(carController.rect))
            {
                if (lastCollision == CollisionType.NONE)
                {
                    float a, b, c, d;
                    a = carController.rect.max.x - rect.min.x;
                    b = rect.max.x - carController.rect.min.x;
                    c = rect.max.y - carController.rect.min.y;
                    d = carController.rect.max.y - rect.min.y;

                    if (Mathf.Min(c, d) < Mathf.Min(b, a))
                    {
                        if (rect.center.y > carController.rect.center.y)
                        {
                            lastCollision = CollisionType.FRONT;
                        }
                        else {
                            lastCollision = CollisionType.BACK;
                        }
                    }
                    else {

                        if (rect.center.x > carController.rect.center.x)
                        {
                            lastCollision = CollisionType.RIGHT;
                        }
                        else {
                            lastCollision = CollisionType.LEFT;
                        }
                    }

                    // Only the first overlapping frame classifies the side; later frames report
                    // stay with that same side.
                    carController.AIColliderEnter(lastCollision, this);
                }
                else {
                    carController.AIColliderStay(lastCollision, this);
                }
                return;
            }
        }
        // Sent once when overlap ends or the collider is disabled.
        if (lastCollision != CollisionType.NONE)
        {
            lastCollision = CollisionType.NONE;
            carController.AIColliderExit();
        }
    }


    #region Lane Change
    void handleLaneChange()
    {
        // Tried at most once per car, since didSwitchLane is set even when the target lane is
        // occupied.
        if (willSwitchLane && !didSwitchLane && distanceToPlayer < 77)
        {
            // The traffic controller is asked for any car in the target lane around this car's z;
            // the move starts only if none is found.
            int newLaneIndex = findLaneToSwitch();
            if (newLaneIndex != currentLaneIndex)
            {
                didSwitchLane = true;
                if (trafficController.getAICarInArea(newLaneIndex, positionZ, halfLength, halfLength, -55, 110) == null)
                {
                    changeLane(newLaneIndex);
                }
            }
        }
    }
    /// <summary>
    /// Each frame for 3 s, x is interpolated from the start position to the target lane's x. The
    /// blinker on the side of travel flashes (smaller x uses the left one), and both are turned off
    /// when the loop ends.
    /// </summary>
    IEnumerator changeLaneMovement()
    {
        while (Time.time <= laneChangeMovementBeginTime + laneChangeDuration)
        {
            float elapsedTime = Time.time - laneChangeMovementBeginTime;
            // The target lane's x is read from currentLaneIndex on every frame.
            float newX = trafficController.lanePositions[currentLaneIndex];
            if (newX < previousLanePosition)
            {
                if (elapsedTime % (blinkerDuration * 2) < blinkerDuration)
                {
                    if (!blinkerLeft.enabled)
                    {
                        blinkerLeft.enabled = true;
                    }
                }
                else
                {
                    if (blinkerLeft.enabled)
                    {
                        blinkerLeft.enabled = false;
                    }
                }
            }
            else
            {
                if (elapsedTime % (blinkerDuration * 2) < blinkerDuration)
                {
                    if (!blinkerRight.enabled)
                    {
                        blinkerRight.enabled = true;
                    }
                }
                else
                {
                    if (blinkerRight.enabled)
                    {
                        blinkerRight.enabled = false;
                    }
                }
            }
            Vector3 newPosition = aiTransform.position;
            newPosition.x = Mathf.Lerp(previousLanePosition, newX, (Time.time - laneChangeMovementBeginTime) / laneChangeDuration);
            
            aiTransform.position = newPosition;
            yield return null;
        }
        blinkerLeft.enabled = false;
        blinkerRight.enabled = false;

    }

    /// <summary>
    /// Lanes 0 and 3 always step inward, and lane 2 in TWOLANES goes to 3. Otherwise the car picks
    /// +1 or -1 at random, since the integer Random.Range(0, 2) yields 0 or 1.
    /// </summary>
    int findLaneToSwitch()
    {
        if (currentLaneIndex == 0)
        {
            return 1;
        }
        else if (currentLaneIndex == 3)
        {
            return 2;
        }
        else if (currentLaneIndex == 2 && ApplicationController.laneType == LaneType.TWOLANES)
        {
            return 3;
        }
        if (Random.Range(0, 2) == 1)
        {
            return currentLaneIndex + 1;
        }
        else
        {
            return currentLaneIndex - 1;
        }
    }
    void changeLane(int newLaneIndex)
    {

        // The lane index changes as soon as the move starts, not when the car arrives.
        currentLaneIndex = newLaneIndex;
        laneChangeMovementBeginTime = Time.time;
        previousLanePosition = aiTransform.position.x;
        StartCoroutine(changeLaneMovement());
    }
    #endregion
}
/// <summary>
/// The pending list is created lazily on the first request, and duplicate ids are ignored.
/// </summary>
public class Achievements : MonoBehaviour
{
    public static List<string> pendingAchievements;
    public static void prepareAchievementForUnlock(string achievement)
    {
        if (pendingAchievements == null)
            pendingAchievements = new List<string>();
        if (!pendingAchievements.Contains(achievement))
        {
            pendingAchievements.Add(achievement);
        }

    }

    /// <summary>
    /// Sends every pending id with a true flag. The list is not cleared here, so a second call
    /// sends the same ids again.
    /// </summary>
    public static void unlockPendingAchievements()
    {
        if (pendingAchievements != null && pendingAchievements.Count != 0)
        {
            foreach (string achievement in pendingAchievements)
            {
                CyraRex.PGS.UnlockAchievement(achievement, true);
            }
        }
    }
}
