/*
 * Runs one car in a Unity racing game. The car is either the local player, which is simulated each
 * frame from input, or a multiplayer opponent, which is replayed from received position samples.
 * InstantiatePlayer and InstantiateOpponent load the model prefab, apply color, decal, tires and
 * plate, and then call prepareForGame. prepareForGame must run before Update, because Update reads
 * carTransform, the skid transforms and the renderers that it fills in. Each in-game, unpaused
 * frame, Update hands off to UpdatePlayer or UpdateOpponent according to carType. The AI collider
 * callbacks change speed, strafe speed and carStatus, and the next UpdatePlayer frame acts on
 * those values.
 */
using System.Collections;
using PigeonCoopToolkit.Effects.Trails;
using UnityEngine;

/**
 * Controls the movements and behaviors of the player's car.
 */
public class CarController : MonoBehaviour
{
	
	/// <summary>
	/// Key passed to ApplicationController.getCarWithModel and to the DataController plate store.
	/// carData, cachedCarData, plate and the gizmos all resolve through it, so it must be set on
	/// the prefab before any of them is read.
	/// </summary>
	public string model;
    /// <summary>
    /// Decides in Update whether a frame runs UpdatePlayer or UpdateOpponent. The two static
    /// factories set it right after spawning, before any setter or prepareForGame runs.
    /// </summary>
    public CarType carType;

    private CarData _carData;
    
    /// <summary>
    /// No local copy is kept. Every read and write goes straight to DataController, keyed by model,
    /// so every instance with the same model string sees the same plate value.
    /// </summary>
    public string plate
    {
        get
        {
            return DataController.instance.getPlateForCar(model);
        }
        set
        {
            DataController.instance.setPlateForCar(model, value);
        }
    }


    /// <summary>
    /// setDecal assigns this shader to the body material.
    /// </summary>
    public Shader bodyShader;
    public Shader bodyWithDecalShader;

    private CachedCarData _cachedCarData;
    /// <summary>
    /// Built from the car data on first access and then kept for the life of the component.
    /// carData, by contrast, is looked up again on every read. Per-frame acceleration, braking, top
    /// speed and engine pitch all come from this snapshot.
    /// </summary>
    public CachedCarData cachedCarData
    {
        get
        {
            if (_cachedCarData == null)
            {
                _cachedCarData = new CachedCarData(ApplicationController.getCarWithModel(model));
            }
            return _cachedCarData;
        }
    }

    /// <summary>
    ///     Transforms for positioning muzzle and exhaust particle systems.
    /// </summary>
    public Transform[] muzzleContainers;

    /// <summary>
    ///     Transforms for tire 3d models.
    /// </summary>
    public Transform[] tireContainers;

    /// <summary>
    /// Filled by setTires with one spawned tire per container, at the same index as its container.
    /// Both update loops index entries 0 to 3, so at least four must exist.
    /// </summary>
    public Transform[] tires;

    /// <summary>
    /// World height of the last tire spawned by setTires. Each frame the update loops pin every
    /// tire to this y, and UpdatePlayer also divides by it as the wheel radius when spinning the
    /// tires.
    /// </summary>
    public float originalTireHeight;

    /// <summary>
    /// prepareForGame unparents it and parks it at the level's light zone, and enterLightZone and
    /// enterDarkZone then tween it between zone positions. setTires hands it to each tire renderer
    /// as the light probe anchor.
    /// </summary>
    public Transform lightProbeAnchor;

    /// <summary>
    /// prepareForGame replaces this with one particle system per exhaust position. playMuzzle plays
    /// all of them together.
    /// </summary>
    public ParticleSystem[] muzzleParticleSystems;

    /// <summary>
    /// Created in prepareForGame at the same exhaust positions as the muzzle effects. turnExhaustOn
    /// and turnExhaustOff iterate over it, so calling either before setup finds whatever array the
    /// prefab held.
    /// </summary>
    public ExhaustController[] exhaustControllers;

    /// <summary>
    /// Fetches the data on every access and stores it in _carData as a side effect.
    /// InstantiatePlayer reads size and the last selections through it before prepareForGame runs.
    /// </summary>
    public CarData carData
    {
        get
        {
            return _carData = ApplicationController.getCarWithModel(model);
        }
    }

    /// <summary>
    ///     Ground rectangle covered by this car.
    /// </summary>
    public Rect rect
    {
        // A ground-plane rectangle centred on the car, with world x as the rectangle's x and world
        // z as its y. For example, halfWidth 1 and halfLength 2 at position (3, 0, 10) give
        // Rect(2, 8, 2, 4).
        get
        {
            Vector3 position = carTransform.position;
            return new Rect(position.x - halfWidth, carTransform.position.z - halfLength, halfWidth * 2f, halfLength * 2f);
        }
    }

    /// <summary>
    ///     Root transform of this car.
    /// </summary>
    private Transform carTransform;

    /// <summary>
    /// prepareForGame removes only the MeshCollider from this transform, leaving the plate mesh
    /// itself in place.
    /// </summary>
    public Transform plateTransform;

    /// <summary>
    /// Follows the car each frame at shadowXOffset to the side, copying only the car's yaw, so it
    /// stays flat on the ground at y 0.
    /// </summary>
    public Transform shadowGameTransform;

    /// <summary>
    /// Optional. When it is assigned, prepareForGame deactivates it.
    /// </summary>
    public Transform shadowGarageTransform;

    /// <summary>
    /// Chooses the update branch. CRASHED only coasts to a stop. BLINKING toggles the renderers
    /// until invulnerableDuration has passed. SMALL_HIT lets braking push speed below baseSpeed.
    /// AIColliderEnter reacts only while the status is NORMAL.
    /// </summary>
    public CarStatus carStatus = CarStatus.NORMAL;

    /// <summary>
    /// Set only by prepareForGame. turnStopsOn and turnStopsOff check it because
    /// gameFlareController is fetched only there, so stop-light changes made in the garage skip the
    /// flare.
    /// </summary>
    private bool inGame;

    /// <summary>
    ///     Half width of this car.
    /// </summary>
    [System.NonSerialized]
    public float halfWidth;

    /// <summary>
    ///     Half length of this car.
    /// </summary>
    [System.NonSerialized]
    public float halfLength;

    /// <summary>
    ///     Internal renderers of the car model.
    /// </summary>
    private MeshRenderer[] renderers;

    /// <summary>
    ///     Time since the renderers were last toggled during the blink.
    /// </summary>
    private float currentBlinkDuration;

    /// <summary>
    ///     Total time spent blinking; the car is vulnerable again once it reaches invulnerableDuration.
    /// </summary>
    private float totalBlinkDuration;

    /// <summary>
    ///     The duration between cycles of blinking.
    /// </summary>
    private float singleblinkDuration = 0.1f;

    /// <summary>
    ///     The duration for which car will stay invulnerable.
    /// </summary>
    private float invulnerableDuration = 1.0f;

    /// <summary>
    ///     Current engine revolutions per minute.
    /// </summary>
    private float currentRPM;

    /// <summary>
    ///     Current speed of the car.
    /// </summary>
    [System.NonSerialized]
    public float currentSpeed = 25f;

    /// <summary>
    ///     The lowest speed the car will be.
    /// </summary>
    private float baseSpeed = 25f;

    /// <summary>
    /// Cached from SoundController.instance in prepareForGame and null until then. resetCar,
    /// realignCar and every sound call in the update path rely on that setup having run.
    /// </summary>
    private SoundController soundController;

    /// <summary>
    ///     Revolutions per minute allowed for this car.
    /// </summary>
    private float maxRPM = 3000f;

    /// <summary>
    /// The trail and smoke fields below are created in prepareSkids for the two rear tires. Each
    /// trail stays unparented, and Update moves it to its tire every in-game frame.
    /// </summary>
    private Trail skidRightTrail;

    private Transform tireBackRightTransform;

    private Transform skidRightTrailTransform;

    private ParticleSystem skidRightSmoke;

    private ParticleSystem skidLeftSmoke;

    private Trail skidLeftTrail;

    private Transform skidLeftTrailTransform;

    private Transform tireBackLeftTransform;

    /// <summary>
    /// Per-frame choices made by handleSkid. The left and right flags switch their trails and smoke
    /// on. skidBrakeEnabled marks a braking skid on both wheels, which also drives the brake sound
    /// and keeps the skid alive while the brake is held.
    /// </summary>
    private bool skidRightEnabled;

    private bool skidLeftEnabled;

    private bool skidBrakeEnabled;

    /// <summary>
    /// Latch so that a skid sound or brake sound starts only once per skid. handleSkid clears it
    /// only after all three skid flags are off.
    /// </summary>
    private bool isSkidding;

    /// <summary>
    ///     Duration of continuous acceleration.
    /// </summary>
    [System.NonSerialized]
    public float totalGasDuration;

    /// <summary>
    ///     Maximum gas duration during game.
    /// </summary>
    [System.NonSerialized]
    public float maxGasDuration;

    /// <summary>
    ///     Current strafe speed for ground steering.
    /// </summary>
    [System.NonSerialized]
    public float currentStrafeSpeed;

    /// <summary>
    ///     System for turning stop lights off or on after certain events.
    /// </summary>
    private readonly int stopsFloatID = Shader.PropertyToID("_On");

    /// <summary>
    /// turnStopsOn and turnStopsOff set the float named _On on this renderer's sharedMaterial.
    /// Because the material is shared, the value also reaches every other renderer using the same
    /// material asset.
    /// </summary>
    public Renderer stopsRenderer;

    /// <summary>
    ///     Current gear number.
    /// </summary>
    private int currentGear = 1;

    /// <summary>
    /// True while a changeGear coroutine is running. During that time UpdatePlayer neither
    /// accelerates nor applies the slow drag, and it stops recomputing currentRPM from speed, so
    /// the coroutine alone lowers the RPM.
    /// </summary>
    private bool isChangingGear;

    /// <summary>
    ///     Largest distance of the car's centre from the road's centre line.
    /// </summary>
    private float availableRoadWidth;

    /// <summary>
    ///     Distance of shadow between x axis and car's center line.
    /// </summary>
    private float shadowXOffset;

    /// <summary>
    /// Copied from InputController each INGAME frame and held at its last value otherwise. It
    /// scales the yaw and roll targets, and handleSkid treats values beyond ±0.94 as hard steering.
    /// </summary>
    public float steeringAngle;
    /// <summary>
    /// xRotationSpeed acts as a pitch direction: -1 while accelerating, 1 while braking above
    /// baseSpeed + 1, and 0 otherwise. The y and z speeds are gains that UpdatePlayer recomputes
    /// from currentSpeed every frame.
    /// </summary>
    private float xRotationSpeed;
    private float yRotationSpeed;
    private float zRotationSpeed;

    /// <summary>
    /// Euler angles in degrees, rebuilt each frame and combined into targetRotation.
    /// </summary>
    private float xRotationAngle;
    private float yRotationAngle;
    private float zRotationAngle;

    /// <summary>
    ///     Layers for collision with AI
    /// </summary>
    private int layerOfAI_BACK;
    /// <summary>
    /// Resolved by name in prepareForGame. LayerMask.NameToLayer returns -1 when a layer name does
    /// not exist in the project.
    /// </summary>
    private int layerOfAI_FRONT;
    private int layerOfAI_LEFT;
    private int layerOfAI_RIGHT;

    /// <summary>
    ///     Extra time road layer
    /// </summary>
    private int layerOfEXTRA_TIME;
    /// <summary>
    ///     Tiles layer
    /// </summary>
    private int layerOfEXTRA_TILECOLLIDER;

    /// <summary>
    /// prepareForGame replaces this with carData.xRotationFactor. Pitch equals xRotationSpeed times
    /// this factor, so with the initial value, acceleration tips the car to -3.15 degrees.
    /// </summary>
    private float xRotationFactor = 3.15f;
    /// <summary>
    /// The yaw and roll gains grow with speed. At speed 100, roll gain is 4 + 100 × 0.05 = 9 and
    /// yaw gain is 3 + 100 × 0.035 = 6.5, so a full steer of 1 targets 9 degrees of roll and 6.5
    /// degrees of yaw.
    /// </summary>
    private readonly float yRotationFactor = 0.035f;
    private readonly float zRotationFactor = 0.05f;
    [System.NonSerialized]
    public float zRotationCameraMultiplier = 1f;

    private float zRotationConstant = 4f;
    private float yRotationConstant = 3f;
    /// <summary>
    /// Slerp rate per second toward targetRotation. With a frame time of 0.016 s, each frame closes
    /// about 16 percent of the remaining gap.
    /// </summary>
    private float yanaYatmaSmooth = 10;
    private Quaternion targetRotation;

    /// <summary>
    /// Fetched in prepareForGame and used only after inGame is set.
    /// </summary>
    private GameFlareController gameFlareController;

	// Multiplayer
    float lastPositionSend = 0;
    /// <summary>
    /// The player's world velocity this frame. x comes from the rotation quaternion's z component
    /// times currentStrafeSpeed, and z is currentSpeed × speedFactor.
    /// </summary>
    Vector3 velocity;
    // Server based fields
    float opponentPositionTimestamp = 0;
    Vector3 opponentVelocity;
    Vector3 opponentPosition;
    Vector3 opponentRotation;

    /// <summary>
    /// Set by SetOpponentShaders. Until that runs it stays 0, and SetOpacity writes the global
    /// float under whatever id it holds.
    /// </summary>
    int opponentOpacityShaderID;

	/// <summary>
	/// The two samples bracketing the current multiplayer game time. UpdateOpponent advances them
	/// so that previous is at or before the game time and next is after it, for as long as samples
	/// remain.
	/// </summary>
	private CarPositionData nextCarPositionData;

	private CarPositionData previousCarPositionData;

    void OnEnable()
    {

		
    }

    void OnDisable()
    {

        

    }

    /// <summary>
    ///     Current speeds at corresponding gears.
    /// </summary>
    private readonly float[] speedAtGears = { 0f, 25f, 50f, 75f, 102f, 130f, 150f, 175f };

    private Vector3 skidRightPositon;

    private Vector3 skidLeftPosition;



    /// <summary>
    ///     Whether this instance has an extra life.
    /// </summary>
    [System.NonSerialized]
    public bool hasExtraLife = true;

    /// <summary>
    ///     Gets the distance in one coordinates.
    /// </summary>
    /// <returns>Distance from start.</returns>
    public float getDistance()
    {
        // Uses forward z only, scaled down by 1000, so sideways movement never adds distance. For
        // example, z = 2500 returns 2.5.
        return carTransform.position.z / 1000.0f;
    }

    /// <summary>
    ///     Gets position of the car.
    /// </summary>
    /// <returns>World position.</returns>
    public Vector3 getPosition()
    {
        return carTransform.position;
    }


    /// <summary>
    ///     Prepares the car to be activated in game.
    /// </summary>
    private void prepareForGame()
    {
        // Setup for play. The ordering below matters because later steps read fields that earlier
        // steps assign.
        inGame = true;
        layerOfAI_BACK = LayerMask.NameToLayer("AI_BACK");
        layerOfAI_FRONT = LayerMask.NameToLayer("AI_FRONT");
        layerOfAI_LEFT = LayerMask.NameToLayer("AI_LEFT");
        layerOfAI_RIGHT = LayerMask.NameToLayer("AI_RIGHT");
        layerOfEXTRA_TIME = LayerMask.NameToLayer("EXTRA_TIME");
        layerOfEXTRA_TILECOLLIDER = LayerMask.NameToLayer("Tiles");

        // Assigned before anything that reads it: shadowXOffset, the parenting in prepareSkids,
        // and the muzzle and exhaust spawning all use carTransform.
        carTransform = gameObject.transform;
        
        hasExtraLife = carData.hasExtraLife;
        gameFlareController = gameObject.GetComponent<GameFlareController>();
		
        xRotationFactor = carData.xRotationFactor;

        // Base lateral speed. handleLeftSideHit and handleRightSideHit override it with 120 or 5
        // during side contact, and AIColliderExit, resetCar and realignCar restore this value.
        currentStrafeSpeed = carData.upgradedHandling;
        soundController = SoundController.instance;

        // Farthest x the car's centre may reach before checkRoadCollission clamps it. With
        // roadWidth 7 and halfWidth 0.9, the limit is 6.1. InstantiatePlayer sets halfWidth before
        // calling here.
        availableRoadWidth = roadWidth - halfWidth;

        // Measured once with the car at its spawn pose. Both update paths then keep the shadow at
        // this x offset from the car.
        shadowXOffset = shadowGameTransform.position.x - carTransform.position.x;
        if (shadowGarageTransform != null)
        {
            shadowGarageTransform.gameObject.SetActive(false);
        }

        // The engine sound is chosen before it is started, so the clip that plays matches this
        // model.
        soundController.setCarEngineSound(carData.engineSoundID);
        SoundController.instance.startCarEngineSound();

        // Collects every child mesh renderer, including the light objects. The blink loops and
        // makeVulnerable then skip those light objects by name.
        renderers = this.GetComponentsInChildren<MeshRenderer>();

        // prepareSkids parents the smoke effects to carTransform, so it runs only after
        // carTransform is assigned.
        prepareSkids();

        // Once unparented, the anchor no longer rides along with the car. It stays at the zone
        // position until enterDarkZone or enterLightZone tweens it.
        lightProbeAnchor.parent = null;
        lightProbeAnchor.position = LevelController.instance.lightZoneTransform.position;
        

        // instantiate exhaust particles
        muzzleParticleSystems = new ParticleSystem[carData.exhaustPositions.Length];
        GameObject muzzleParticlePrefab = Resources.Load("Effects/muzzle") as GameObject;
        GameObject muzzleParticleGO;

        for (int i = 0; i < carData.exhaustPositions.Length; i++)
        {
            muzzleParticleGO = Instantiate(muzzleParticlePrefab);
            muzzleParticleGO.transform.parent = this.carTransform;
            muzzleParticleGO.transform.localPosition = carData.exhaustPositions[i];
            muzzleParticleSystems[i] = muzzleParticleGO.GetComponent<ParticleSystem>();
        }

        // Exhaust controllers are spawned at the same local positions as the muzzle effects.
        exhaustControllers = new ExhaustController[carData.exhaustPositions.Length];
        GameObject exhaustPrefab = Resources.Load("Effects/exhaust") as GameObject;
        GameObject exhaustGO;
        for (int i = 0; i < carData.exhaustPositions.Length; i++)
        {
            exhaustGO = Instantiate(exhaustPrefab);
            exhaustGO.transform.parent = this.carTransform;
            exhaustGO.transform.localPosition = carData.exhaustPositions[i];
            exhaustControllers[i] = exhaustGO.GetComponent<ExhaustController>();
        }


        if (plateTransform != null)
        {
            Destroy(plateTransform.GetComponent<MeshCollider>());
        }
        
        // Runs last, after the car and its effects exist.
        gameFlareController.prepare();
    }

    /// <summary>
    ///     Prepares the skid marks and smoke effects for game.
    /// </summary>
    private void prepareSkids()
    {
        // Only containers whose names contain "back_left" or "back_right" get skid effects. Update
        // moves both trail transforms every in-game frame, so the prefab must provide containers
        // whose names contain each of these strings.
        foreach (Transform tireTransform in tireContainers)
        {
            if (tireTransform.name.Contains("back_left"))
            {
                tireBackLeftTransform = tireTransform;

                GameObject skidSmokeGO = Instantiate(Resources.Load("Effects/skidSmoke") as GameObject);
                skidSmokeGO.transform.parent = carTransform;
                // The smoke sits just above the road at y 0.02, 0.2 behind the tire centre. It is
                // parented to the car, so it keeps that offset.
                skidSmokeGO.transform.position = new Vector3(tireTransform.position.x, 0.02f, tireTransform.position.z - 0.2f);

                skidLeftSmoke = skidSmokeGO.GetComponent<ParticleSystem>();


                // Left unparented, so this trail's transform moves only when Update places it
                // under the tire. The mark it draws therefore stays on the road in world space.
                GameObject skidTrail = Instantiate(Resources.Load("Effects/skidTrail") as GameObject);

                skidLeftTrailTransform = skidTrail.transform;
                skidLeftTrail = skidTrail.GetComponent<Trail>();
            }

            if (tireTransform.name.Contains("back_right"))
            {
                tireBackRightTransform = tireTransform;

                GameObject skidSmokeGO = Instantiate(Resources.Load("Effects/skidSmoke") as GameObject);
                skidSmokeGO.transform.parent = carTransform;
                skidSmokeGO.transform.position = new Vector3(tireTransform.position.x, 0.02f, tireTransform.position.z - 0.2f);

                skidRightSmoke = skidSmokeGO.GetComponent<ParticleSystem>();


                GameObject skidTrail = Instantiate(Resources.Load("Effects/skidTrail") as GameObject);

                skidRightTrailTransform = skidTrail.transform;
                skidRightTrail = skidTrail.GetComponent<Trail>();
            }
        }


    }

    /// <summary>
    ///     Moves this instance to the origin.
    /// </summary>
    private void resetPosition()
    {
        // Puts the car at the world origin.
        carTransform.position = new Vector3(0f, 0f, 0f);
    }

    /// <summary>
    ///     Moves this instance to the position where the camera is heading.
    /// </summary>
    private void realignPosition()
    {
        // Places the car on the centre line at the camera's z minus its offset. For example,
        // camera z 120 and offsetZ 8 give (0, 0, 112).
        carTransform.position = new Vector3(0f, 0f, CameraController.instance.transform.position.z - CameraController.instance.currentCameraSettings.offsetZ);
    }

    /// <summary>
    ///     Stops this instance.
    /// </summary>
    private void stopCar()
    {
        currentSpeed = 0f;
    }

    /// <summary>
    ///     Resets this instanc for new game.
    /// </summary>
    public void resetCar()
    {
        // Restores per-run values after prepareForGame has run. It depends on the soundController
        // and carTransform cached there. carStatus and the blink timers are left unchanged.
        hasExtraLife = carData.hasExtraLife;
        

        carTransform.position = Vector3.zero;
        currentSpeed = baseSpeed;
        currentStrafeSpeed = carData.upgradedHandling;
        currentGear = 1;
        this.turnStopsOff();
        totalGasDuration = 0.0f;
        maxGasDuration = 0.0f;
        steeringAngle = 0.0f;
        // Clears any pitch, yaw or roll left over from steering, braking or a road-side clamp.
        carTransform.localEulerAngles = Vector3.zero;
        resetPosition();
        soundController.startCarEngineSound();
    }

    /// <summary>
    ///     Realigns this instance after crash for example.
    /// </summary>
    public void realignCar()
    {
        // Setting BLINKING first matters. UpdatePlayer calls realignCar only while the status is
        // not BLINKING, so the low-speed recovery cannot repeat until the blink ends.
        makeInvulnerable();
        realignPosition();
        currentSpeed = baseSpeed;
        currentStrafeSpeed = carData.upgradedHandling;
        currentGear = 1;
        this.turnStopsOff();
        soundController.startCarEngineSound();
    }

    /// <summary>
    ///     Calculates revolutions per minute for a certain speed.
    /// </summary>
    /// <returns>Revolutions per minute of the engine.</returns>
    private float rpmForSpeed()
    {
        // RPM is linear in speed above the gear's base speed from speedAtGears, plus a per-gear
        // offset. In gear 1, speed 25 gives 0 and speed 50 gives 2125. In gear 3 at speed 90, 70 ×
        // 15 + 1100 gives 2150. Any gear outside 1 to 7 returns 0.
        if (currentGear == 1)
        {
            return 85f * (currentSpeed - speedAtGears[1]);
        }

        if (currentGear == 2)
        {
            return 70f * (currentSpeed - speedAtGears[2]) + 400f;
        }

        if (currentGear == 3)
        {
            return 70f * (currentSpeed - speedAtGears[3]) + 1100f;
        }

        if (currentGear == 4)
        {
            return 70f * (currentSpeed - speedAtGears[4]) + 1600f;
        }

        if (currentGear == 5)
        {
            return 70f * (currentSpeed - speedAtGears[5]) + 2000f;
        }

        if (currentGear == 6)
        {
            return 70f * (currentSpeed - speedAtGears[6]) + 2400f;
        }

        if (currentGear == 7)
        {
            return 70f * (currentSpeed - speedAtGears[7]) + 3150f;
        }

        return 0f;
    }

    /// <summary>
    ///     Decreases RPM until changing gear is done.
    /// </summary>
    /// <param name="newRPM">RPM to reach.</param>
    private IEnumerator changeGear(float newRPM)
    {
        // Lowers currentRPM by upgradedAcceleration × 170 per second, then releases the flag. With
        // acceleration 20, RPM drops 3400 per second, so going from 2125 to 900 takes about 0.36
        // s. If RPM already starts at or below the target, the flag clears on the first step.
        isChangingGear = true;

        while (currentRPM > newRPM)
        {
            
            currentRPM -= cachedCarData.upgradedAcceleration * Time.deltaTime * 170;
            yield return new WaitForEndOfFrame();
        }

        isChangingGear = false;
    }

    /// <summary>
    ///     Makes this instance invulnerable and blinks it.
    /// </summary>
    private void makeInvulnerable()
    {
        // Only the status and stop lights change here. The blinking itself happens in the update
        // loops, and the timers were last reset by makeVulnerable.
        carStatus = CarStatus.BLINKING;
        this.turnStopsOff();
    }

    /// <summary>
    ///     Makes the car vulnerable.
    /// </summary>
    private void makeVulnerable()
    {
        // Blinking toggles renderers, so it can end with the body hidden. Here every non-light
        // renderer is forced back on, the blink timers are zeroed for the next blink, and the
        // status returns to NORMAL.
        for (int i = 0, length = renderers.Length; i < length; i++)
        {
            if (renderers[i].gameObject.name != "light_ground" &&
                renderers[i].gameObject.name != "far_lights" &&
                renderers[i].gameObject.name != "stop_left" &&
                renderers[i].gameObject.name != "stop_right" &&
                renderers[i].gameObject.name != "stop_middle")
            {
                renderers[i].enabled = true;
            }
        }
        this.turnStopsOn();


        currentBlinkDuration = 0.0f;
        totalBlinkDuration = 0.0f;
        carStatus = CarStatus.NORMAL;
    }

    /// <summary>
    /// Converts currentSpeed into world units per second, so speed 100 moves the car 52 units per
    /// second. UpdateOpponent divides by it to turn movement back into a speed.
    /// </summary>
    [System.NonSerialized]
	public float speedFactor = 0.52f;

    /// <summary>
    ///     Updates this instance according to input of the player and game input.
    /// </summary>
    void Update()
    {
		
        
        // Nothing moves in menus or while paused. Both car types stop updating, and their skid
        // trails stay where they are.
        if (MenuController.menuState == MenuState.INGAME && GameController.gameStatus != GameStatus.PAUSED)
        {
            
            if (carType == CarType.PLAYER)
            {
                UpdatePlayer();
            }
            else
            {
                UpdateOpponent();
            }

            // For both car types, the unparented trails are pinned under the rear tires just above
            // the road. This runs after the car has moved this frame.
            skidLeftTrailTransform.position = new Vector3(tireBackLeftTransform.position.x, 0.02f, tireBackLeftTransform.position.z);
            skidRightTrailTransform.position = new Vector3(tireBackRightTransform.position.x, 0.02f, tireBackRightTransform.position.z);
        }
    }

    private void UpdateOpponent()
    {
        // A crashed opponent slides forward while losing 100 speed per second, stopping at 0. For
        // example, speed 50 stops in 0.5 s.
        if (carStatus == CarStatus.CRASHED)
        {
            carTransform.Translate(new Vector3(0f, 0f, currentSpeed) * Time.deltaTime * speedFactor, Space.World);
            currentSpeed = Mathf.Max(currentSpeed - Time.deltaTime * 100, 0f);
        }
        else
        {
            // Same blink routine as UpdatePlayer: all non-light renderers are toggled each time
            // more than 0.1 s has passed, until invulnerableDuration is reached.
            if (carStatus == CarStatus.BLINKING)
            {
                if (currentBlinkDuration > singleblinkDuration)
                {
                    for (int i = 0, length = renderers.Length; i < length; i++)
                    {
                        if (renderers[i].gameObject.name != "light_ground" &&
                            renderers[i].gameObject.name != "far_lights" &&
                            renderers[i].gameObject.name != "stop_left" &&
                            renderers[i].gameObject.name != "stop_right" &&
                            renderers[i].gameObject.name != "stop_middle")
                        {
                            renderers[i].enabled = !renderers[i].enabled;
                        }
                    }
                    currentBlinkDuration = 0.0f;
                }

                currentBlinkDuration += Time.deltaTime;
                totalBlinkDuration += Time.deltaTime;

                if (totalBlinkDuration >= invulnerableDuration)
                {
                    makeVulnerable();
                }
            }

            

            // Consumes samples until next is later than the game time, copying the old next into
            // previous each step. After a single sample, previous is still null and the car stays
            // put. If samples run out, next can fall behind the game time.
            while (MultiplayerConnection.GameData.MultiplayerData.HasPositionDataLeft && (nextCarPositionData == null || nextCarPositionData.Time < GameController.multiplayerGameTime))
            {
                if (nextCarPositionData != null)
                {
                    previousCarPositionData = nextCarPositionData.Clone();
                }

                nextCarPositionData = MultiplayerConnection.GameData.MultiplayerData.GetNextOppponentPosition();
            }

            // Interpolates from the previous sample to the next one. Mathf.Lerp clamps t to 0..1,
            // so a game time past the last sample holds the car at next's position.
            if (previousCarPositionData != null && previousCarPositionData.Time >= 0)
            {
                Vector3 previousPos = carTransform.position;

                // For example, previous at time 1.0 with x 2 and next at time 1.1 with x 3 give x
                // 2.5 at game time 1.05. y is always 0.
                carTransform.position = new Vector3(
                    Mathf.Lerp(previousCarPositionData.PosX, nextCarPositionData.PosX, (GameController.multiplayerGameTime - previousCarPositionData.Time) / (nextCarPositionData.Time - previousCarPositionData.Time)),
                    0,
                    Mathf.Lerp(previousCarPositionData.PosZ, nextCarPositionData.PosZ, (GameController.multiplayerGameTime - previousCarPositionData.Time) / (nextCarPositionData.Time - previousCarPositionData.Time)));

                // Speed is derived from this frame's z movement, reversing the player's speed ×
                // speedFactor. For example, 0.52 units in 0.01 s gives 100.
                currentSpeed = ((carTransform.position.z - previousPos.z) / Time.deltaTime) / speedFactor;

                // Pitch comes from the sample. Yaw and roll come from lateral speed divided by 1.5
                // and by 2. For example, moving 0.03 in x over 0.01 s gives 2 degrees of yaw and
                // 1.5 degrees of roll.
                Quaternion target = Quaternion.Euler( nextCarPositionData.RotationX, ((carTransform.position.x - previousPos.x) / Time.deltaTime) / 1.5f, ((carTransform.position.x - previousPos.x) / Time.deltaTime) / 2.0f);

                // A zero deltaTime makes the derived angles invalid. This check skips the pose,
                // lights, shadow, tires, opacity and score for such a frame.
                if (!float.IsNaN(target.x))
                {
                    carTransform.rotation = Quaternion.Slerp(transform.rotation, target, Time.deltaTime * 10.0f);
                    // The sample's pitch is a 0..360 Euler value, so the player's braking tilt
                    // falls in (0, 180), while an accelerating tilt such as -3.15 arrives as
                    // 356.85 and is outside that range. Braking lights the stops, and at derived
                    // speed 100 or more it also starts the trails.
                    if (nextCarPositionData.RotationX > 0 && nextCarPositionData.RotationX < 180)
                    {
                        if(((carTransform.position.z - previousPos.z) / Time.deltaTime) / speedFactor >= 100)
                        {
                            skidLeftTrail.Emit = true;
                            skidRightTrail.Emit = true;
                        }
                        this.turnStopsOn();
                    }
                    else
                    {
                        skidLeftTrail.Emit = false;
                        skidRightTrail.Emit = false;
                        this.turnStopsOff();
                    }

                    // The shadow copies only the car's yaw and keeps the offset measured in
                    // prepareForGame.
                    shadowGameTransform.eulerAngles = new Vector3(0, carTransform.eulerAngles.y, 0);
                    shadowGameTransform.position = new Vector3(shadowXOffset + carTransform.position.x, 0,
                                                               carTransform.position.z);

                    // Opponent tires are pinned to their containers at the stored height but are
                    // not spun.
                    for (int i = 0; i < 4; i++)
                    {
                        tires[i].position = new Vector3(tireContainers[i].position.x, originalTireHeight, tireContainers[i].position.z);
                    }

                    // Fades the opponent when it is close to the player. (distance - 4) / 8 is
                    // clamped to 0.3..1, so a distance of 6 gives 0.3, 10 gives 0.75, and 12 or
                    // more gives fully opaque.
                    float opacityLevel = Mathf.Clamp((Vector3.Distance(carTransform.position, GameController.carController.carTransform.position) - 4)/8, 0.3f, 1.0f);
                    SetOpacity(opacityLevel);

                    // The opponent's score is taken from each sample rather than computed locally.
                    GameController.opponentScore = nextCarPositionData.Score;
                }
            }
        }
    }

    void UpdatePlayer()
    {
        // Runs after a crash, and also after finishing in multiplayer. The car sits level and
        // keeps coasting forward while speed moves toward 0, and samples are still recorded.
        if (carStatus == CarStatus.CRASHED || (ApplicationController.gameType == GameType.MULTIPLAYER && MultiplayerConnection.GameData.SelfFinished))
        {
            // multiplayer crashed, though still have to show outcome
            totalGasDuration = 0.0f;
            carTransform.eulerAngles = Vector3.zero;
            carTransform.Translate(new Vector3(0f, 0f, currentSpeed) * Time.deltaTime * speedFactor, Space.World);
            // Speed moves toward 0 by 100 units per second. For example, a speed of 150 stops in
            // 1.5 seconds, and a car thrown backwards by a head-on crash comes to rest too.
            currentSpeed = Mathf.MoveTowards(currentSpeed, 0f, Time.deltaTime * 100);
            recordData();
        }
        else
        {
            // Braking removes upgradedBraking per second. For example, braking 40 with a 0.02 s
            // frame removes 0.8. Speed is floored at baseSpeed unless the status is SMALL_HIT, so
            // only a rear-end contact can slow the car further.
            if (InputController.isBrakePressed && GameController.gameStatus == GameStatus.INGAME)
            {
                totalGasDuration = 0.0f;
                currentSpeed -= (cachedCarData.upgradedBraking * Time.deltaTime);
                if (carStatus != CarStatus.SMALL_HIT)
                {
                    currentSpeed = Mathf.Max(currentSpeed, baseSpeed);
                }

                // The car pitches forward only while it is still above baseSpeed + 1, so it levels
                // out once braking reaches the floor.
                if (currentSpeed >= baseSpeed + 1)
                {
                    xRotationSpeed = 1.0f;
                }
                else
                {
                    xRotationSpeed = 0.0f;
                }

                this.turnStopsOn();
            }
            else if ((InputController.isGasPressed || GameController.isNitroDown) && GameController.gameStatus == GameStatus.INGAME)
            {
                // record speeds before change
                float prevSpeed = currentSpeed;

                // Counts the current continuous time on the gas and keeps the longest run in this
                // game in maxGasDuration. Braking, coasting and crashes reset the current count.
                totalGasDuration += Time.deltaTime;
                maxGasDuration = Mathf.Max(maxGasDuration, totalGasDuration);
                // Nitro quadruples the per-gear acceleration.
                float nitroCoefficient = GameController.isNitroActive ? 4 : 1;

                if (!isChangingGear)
                {
                    this.turnStopsOff();
                    // Higher gears divide the acceleration down. For example, acceleration 30
                    // gives 30 per second in gear 1 and 30 / 6.4 ≈ 4.7 per second in gear 4, or
                    // about 18.8 with nitro.
                    if (currentGear == 1)
                    {
                        currentSpeed = currentSpeed + (Time.deltaTime * cachedCarData.upgradedAcceleration * nitroCoefficient);
                    }
                    else if (currentGear == 2)
                    {
                        currentSpeed = currentSpeed + (Time.deltaTime * (cachedCarData.upgradedAcceleration / 1.9f) * nitroCoefficient);
                    }
                    else if (currentGear == 3)
                    {
                        currentSpeed = currentSpeed + (Time.deltaTime * (cachedCarData.upgradedAcceleration / 3.6f) * nitroCoefficient);
                    }
                    else if (currentGear == 4)
                    {
                        currentSpeed = currentSpeed + (Time.deltaTime * (cachedCarData.upgradedAcceleration / 6.4f) * nitroCoefficient);
                    }
                    else if (currentGear == 5)
                    {
                        currentSpeed = currentSpeed + (Time.deltaTime * (cachedCarData.upgradedAcceleration / 8.0f) * nitroCoefficient);
                    }
                    else if (currentGear == 6)
                    {
                        currentSpeed = currentSpeed + (Time.deltaTime * (cachedCarData.upgradedAcceleration / 11f) * nitroCoefficient);
                    }
                    else if (currentGear == 7)
                    {
                        currentSpeed = currentSpeed + (Time.deltaTime * (cachedCarData.upgradedAcceleration / 15f) * nitroCoefficient);
                    }

                    // Without nitro, crossing upgradedMaxSpeed clamps speed to it. If speed is
                    // already above the cap, such as 190 left over from nitro with a cap of 150,
                    // holding the gas keeps the previous speed and gains nothing, so only the 1.5
                    // per second drag brings it down.
                    if (!GameController.isNitroActive)
                    {
                        if (prevSpeed <= cachedCarData.upgradedMaxSpeed && currentSpeed > cachedCarData.upgradedMaxSpeed)
                        {
                            currentSpeed = cachedCarData.upgradedMaxSpeed;
                        }
                        else if (prevSpeed > cachedCarData.upgradedMaxSpeed)
                        {
                            currentSpeed = prevSpeed;
                        }
                    }
                    else
                    {
                        // 50 is the boost
                        currentSpeed = Mathf.Min(currentSpeed, cachedCarData.upgradedMaxSpeed + 50.0f);
                    }
                    // Accelerating tilts the car back. During a gear change, the car neither
                    // accelerates nor tilts.
                    xRotationSpeed = -1.0f ;
                }
                else
                {
                    xRotationSpeed = 0.0f ;
                }
            }
            else
            {
                // Coasting, with neither pedal pressed, clears the gas timer, dims the stops and
                // levels the pitch.
                totalGasDuration = 0.0f;
                this.turnStopsOff();
                xRotationSpeed = 0.0f ;
            }

            if (currentSpeed > baseSpeed && !isChangingGear)
            {
                // A slow drag of 1.5 per second above baseSpeed. It pauses while a gear change is
                // in progress.
                currentSpeed = currentSpeed - 1.5f * Time.deltaTime;
            }

            // change gear according to speed
            if (currentGear == 1 && currentSpeed > 50f)
            {
                // The thresholds match speedAtGears. Because this is one else-if chain, gears move
                // at most one step per frame, so a sudden speed drop steps down gear by gear over
                // several frames. Upshifts also start changeGear to ease RPM down to the shown
                // target. For example, speed 51 in gear 1 moves to gear 2 and eases RPM from about
                // 2210 to 900.
                currentGear = 2;
                StartCoroutine(changeGear(900f));
            }
            else if (currentGear == 2 && currentSpeed > 75f)
            {
                currentGear = 3;

                StartCoroutine(changeGear(1200f));

                playMuzzle();
            }
            else if (currentGear == 3 && currentSpeed > 102f)
            {
                currentGear = 4;
                StartCoroutine(changeGear(1500f));
                playMuzzle();
            }
            else if (currentGear == 4 && currentSpeed > 130f)
            {
                currentGear = 5;

                StartCoroutine(changeGear(1800f));
                playMuzzle();
            }
            else if (currentGear == 5 && currentSpeed > 150f)
            {
                currentGear = 6;
                StartCoroutine(changeGear(2100f));
            }
            else if (currentGear == 6 && currentSpeed > 175f)
            {
                currentGear = 7;

                StartCoroutine(changeGear(2400f));
            }
            else if (currentGear == 7 && currentSpeed < 175f)
            {
                currentGear = 6;
                playMuzzle();
            }
            else if (currentGear == 6 && currentSpeed < 150f)
            {
                currentGear = 5;
                playMuzzle();
            }
            else if (currentGear == 5 && currentSpeed < 130f)
            {
                currentGear = 4;
            }
            else if (currentGear == 4 && currentSpeed < 102f)
            {
                currentGear = 3;
            }
            else if (currentGear == 3 && currentSpeed < 75)
            {
                currentGear = 2;
                playMuzzle();
            }
            else if (currentGear == 2 && currentSpeed < 50)
            {
                currentGear = 1;
            }




            // rpm is calculated according to currentSpeed and currentGear for preventing unstable transitions
            if (!isChangingGear)
            {
                // For example, gear 2 at speed 60 gives 70 × 10 + 400 = 1100. During changeGear
                // this is skipped, so the coroutine's falling value is kept instead.
                currentRPM = rpmForSpeed();
            }



            // car rotates while steering
            if (GameController.gameStatus == GameStatus.INGAME)
            {
                // Outside INGAME, for example during STARTING, the last steering angle is kept.
                steeringAngle = InputController.steeringAngle;
            }

  
            
            // With full steer at speed 100, this targets 9 degrees of roll times the camera
            // multiplier and 6.5 degrees of yaw.
            zRotationSpeed = zRotationConstant + (currentSpeed * zRotationFactor);
            yRotationSpeed = yRotationConstant + (currentSpeed * yRotationFactor);

            zRotationAngle = steeringAngle * zRotationSpeed * zRotationCameraMultiplier;
            yRotationAngle = steeringAngle * yRotationSpeed;
            xRotationAngle = xRotationSpeed * xRotationFactor;

            targetRotation = Quaternion.Euler(xRotationAngle, yRotationAngle, zRotationAngle);
            // The car turns gradually toward targetRotation rather than snapping to it.
            carTransform.rotation = Quaternion.Slerp(carTransform.rotation, targetRotation, Time.deltaTime * yanaYatmaSmooth); //smooth: 10

            // car dragged forward and sideways where rotation is handled in steering
            velocity = new Vector3((carTransform.rotation.z * currentStrafeSpeed) / zRotationCameraMultiplier, 0f, currentSpeed * speedFactor);
            // cease car till counter reach 1 
            if (GameController.gameStatus != GameStatus.STARTING || ApplicationController.gameType != GameType.MULTIPLAYER || GameController.multiplayerGameTime > 0)
            {
                // Skipped only in multiplayer while starting, before game time passes 0, which
                // holds the car during the countdown. The y lift is tan(|roll|) × halfWidth × 0.5.
                // For example, 10 degrees of roll with halfWidth 1 lifts the car by about 0.088.
                carTransform.position = new Vector3(carTransform.position.x + velocity.x * Time.deltaTime,
                                                    Mathf.Tan((Mathf.Abs(Mathf.DeltaAngle(carTransform.eulerAngles.z, 0)) * Mathf.PI * 2) / 360.0f) * halfWidth * 0.5f,
                                                    carTransform.position.z + velocity.z * Time.deltaTime);
            }

            // The shadow is updated after the move so it matches this frame's position and yaw.
            shadowGameTransform.eulerAngles = new Vector3(0, carTransform.eulerAngles.y, 0);
            shadowGameTransform.position = new Vector3(shadowXOffset + carTransform.position.x, 0,
                                                       carTransform.position.z);

            // Runs after the move, so a position past the edge is pulled back before anything
            // reads it later in this frame.
            checkRoadCollission();

            // set pitch according to revolutions per minute
            soundController.setCarEngineSoundPitch(currentRPM / maxRPM + 1 + cachedCarData.enginePitchModifier);

            // Skid choices use this frame's speed, brake input and steeringAngle.
            handleSkid();

            // In single player on two lanes, x below -0.5 counts as the opposite lane. The current
            // run resets when the car leaves it, while the final total keeps accumulating.
            if(ApplicationController.gameType == GameType.SINGLEPLAYER && ApplicationController.laneType == LaneType.TWOLANES)
            {
                if(carTransform.position.x < -0.5f)
                {
                    GameController.currentOppositeLaneDuration += Time.deltaTime;
                    GameController.finalWrongLaneDuration += Time.deltaTime;
                }
                else
                {
                    GameController.currentOppositeLaneDuration = 0.0f;
                }
            }

            // Accumulates time spent at speed 100 or more.
            if(currentSpeed >= 100.0f)
            {
                GameController.finalHighspeedDuration += Time.deltaTime;
            }

            // The angle is distance travelled divided by the stored tire height, converted to
            // degrees, with the sign flipped on even indices. For example, speed 100 over 0.02 s
            // covers 1.04 units, which on height 0.35 is about 170 degrees.
            for (int i = 0; i < 4; i++)
            {
                tires[i].position = new Vector3(tireContainers[i].position.x, originalTireHeight, tireContainers[i].position.z);

                float rotAngle;
                if (i % 2 == 0)
                {
                    rotAngle = currentSpeed * speedFactor * Time.deltaTime / originalTireHeight * -57.32f; //Mathf.Rad2Deg

                }
                else
                {
                    rotAngle = currentSpeed * speedFactor * Time.deltaTime / originalTireHeight * 57.32f; //Mathf.Rad2Deg
                }

                tires[i].Rotate(0.0f, 0.0f, rotAngle);
            }

            if (MenuController.menuState == MenuState.INGAME)
            {
                // provide invulnerability and blink car
                if (carStatus == CarStatus.BLINKING)
                {
                    // A toggle happens each time more than 0.1 s has passed since the last one.
                    // Over the 1 s invulnerable period that is about nine toggles, after which
                    // makeVulnerable restores every body renderer.
                    if (currentBlinkDuration > singleblinkDuration)
                    {
                        for (int i = 0, length = renderers.Length; i < length; i++)
                        {
                            if (renderers[i].gameObject.name != "light_ground" &&
                                renderers[i].gameObject.name != "far_lights" &&
                                renderers[i].gameObject.name != "stop_left" &&
                                renderers[i].gameObject.name != "stop_right" &&
                                renderers[i].gameObject.name != "stop_middle")
                            {
                                renderers[i].enabled = !renderers[i].enabled;
                            }
                        }
                        currentBlinkDuration = 0.0f;
                    }

                    currentBlinkDuration += Time.deltaTime;
                    totalBlinkDuration += Time.deltaTime;

                    if (totalBlinkDuration >= invulnerableDuration)
                    {
                        makeVulnerable();
                    }
                }


                // regain speed gradually, if necessary
                if (currentSpeed < 10f &&
                    GameController.gameStatus != GameStatus.STARTING &&
                    carStatus != CarStatus.CRASHED &&
                    carStatus != CarStatus.BLINKING)
                {
                    // Triggers when speed falls below 10. For example, a head-on crash sets speed
                    // negative, or a front contact slows the car. The car is moved back in front
                    // of the camera at baseSpeed and starts blinking.
                    realignCar();
                }

                // Update the score, note that score is upgraded exponentially based on the speed
                if (currentSpeed > 60)
                {
                    // The score grows with the cube of speed and only above 60. For example, speed
                    // 100 adds 1 per second and speed 200 adds 8 per second.
                    GameController.selfScore += currentSpeed * currentSpeed * currentSpeed * 0.000001f * Time.deltaTime;
                }

                // Sampling happens at the end of the frame, after position, pitch and score are
                // updated.
                recordData();
            }
        }
    }

    /// <summary>
    ///     Handles skid mark effects.
    /// </summary>
    private void handleSkid()
    {
        // The checks run in priority order: braking at 80 or more, then hard steering at 100 or
        // more, which lights one trail, then clearing. A braking skid that has started stays on
        // while the brake is held, until speed drops below 30. For example, braking from 90 keeps
        // the trails running down to 30.
        if (currentSpeed >= 80f && InputController.isBrakePressed)
        {
            skidRightEnabled = true;
            skidLeftEnabled = true;
            skidBrakeEnabled = true;
        }
        else if (currentSpeed >= 100f && steeringAngle > 0.94f)
        {
            skidRightEnabled = false;
            skidLeftEnabled = true;
            skidBrakeEnabled = false;
        }
        else if (currentSpeed >= 100f && steeringAngle < -0.94f)
        {
            skidRightEnabled = true;
            skidLeftEnabled = false;
            skidBrakeEnabled = false;
        }
        else if (currentSpeed < 30f || !skidBrakeEnabled || !InputController.isBrakePressed)
        {
            skidRightEnabled = false;
            skidLeftEnabled = false;
            skidBrakeEnabled = false;
        }

        // The brake sound starts once per skid, while isSkidding is still clear.
        if (skidBrakeEnabled)
        {
            if (!isSkidding)
            {
                isSkidding = true;
                soundController.startBrakeSound();
            }
        }
        else if (isSkidding)
        {
            soundController.endBrakeSound();            
        }


        // A skid sound plays once when a side skid starts, unless a skid is already running. Smoke
        // plays only at quality above 0, while the trail emits at every quality level.
        if (skidLeftEnabled)
        {
            if (!isSkidding)
            {
                isSkidding = true;
                soundController.playFromPool(AudioType.SKID);
            }
            if (DataController.instance.qualityLevel > 0)
            {
                skidLeftSmoke.Play();
            }
            skidLeftTrail.Emit = true;
        }
        else
        {
            skidLeftTrail.Emit = false;
        }


        if (skidRightEnabled)
        {
            if (!isSkidding)
            {
                isSkidding = true;
                soundController.playFromPool(AudioType.SKID);
            }
            if (DataController.instance.qualityLevel > 0)
            {
                skidRightSmoke.Play();
            }

            skidRightTrail.Emit = true;
        }
        else
        {
            skidRightTrail.Emit = false;
        }


        // The latch clears only once every skid flag is off, so the next skid can start its sound
        // again.
        if (!skidLeftEnabled && !skidRightEnabled && !skidBrakeEnabled)
        {
            isSkidding = false;
        }
    }

    /// <summary>
    ///     Plays muzzle sound and muzzle particle effects.
    /// </summary>
    private void playMuzzle()
    {
        // At quality 0, both the muzzle sound and the particles are skipped.
        if (DataController.instance.qualityLevel > 0)
        {
            soundController.playFromPool(AudioType.MUZZLE);
            for (int i = 0; i < muzzleParticleSystems.Length; i++)
            {
                muzzleParticleSystems[i].Play();
            }
        }
    }

    /// <summary>
    ///     Side effects of the a crash from the side of the road.
    /// </summary>
    private void hitRoadSide()
    {
        
        // The camera shake scales with the impact speed. The car loses 15 speed but never drops
        // below baseSpeed. For example, 60 becomes 45, and 30 becomes 25.
        CameraController.instance.shakeCamera(currentSpeed);
        totalGasDuration = 0;
        currentSpeed = Mathf.Max(baseSpeed, currentSpeed - 15);
        
        soundController.playFromPool(AudioType.HIT);
    }

    /// <summary>
    ///     Whether this car is able to crash the side of the road.
    /// </summary>
    private bool canHitRoadSide = true;

    /// <summary>
    ///     Half-width of the road excluding the curb.
    /// </summary>
    private float roadWidth = 7.0f;

    /// <summary>
    ///     Prevents car from falling of the track.
    /// </summary>
    private void checkRoadCollission()
    {
        // A new side hit is allowed only after the car has come back inside by 0.25. With a limit
        // of 6.1, it re-arms once |x| is below 5.85, so scraping along the wall counts as a single
        // hit.
        if (!canHitRoadSide && (carTransform.position.x < availableRoadWidth - 0.25f && carTransform.position.x > -availableRoadWidth + 0.25f))
        {
            canHitRoadSide = true;
        }

        // The car is held at the limit and straightened. Zeroing the rotation also removes the
        // roll, so the next frame gets no lateral velocity from the old tilt.
        if (carTransform.position.x > availableRoadWidth)
        {
            carTransform.position = new Vector3(availableRoadWidth, carTransform.position.y, carTransform.position.z);
            carTransform.rotation = Quaternion.identity;
            if (canHitRoadSide)
            {
                canHitRoadSide = false;
                hitRoadSide();
            }
        }
        else if (carTransform.localPosition.x < -availableRoadWidth)
        {
            carTransform.position = new Vector3(-availableRoadWidth, carTransform.position.y, carTransform.position.z);
            carTransform.rotation = Quaternion.identity;
            if (canHitRoadSide)
            {
                canHitRoadSide = false;
                hitRoadSide();
            }
        }
    }

    /// <summary>
    ///     AI collider enter event.
    /// </summary>
    /// <param name="collisionType">Which side is hit.</param>
    /// <param name="aiController">Instance of hit AI car.</param>
    public void AIColliderEnter(CollisionType collisionType, AIController aiController)
    {
        // A positive relativeSpeed means the player is faster. For example, the player at 120
        // against an AI at 80 gives 40.
        float aiCarSpeed = aiController.speed;
        float relativeSpeed = currentSpeed - aiCarSpeed;
        bool hitFromBack = aiController.isSameDirection;


        

        // New hits count only while the status is NORMAL. BLINKING, SMALL_HIT and CRASHED ignore
        // fresh contacts here.
        if (carStatus == CarStatus.NORMAL)
        {

            if (GameController.gameStatus == GameStatus.INGAME || GameController.gameStatus == GameStatus.STARTING)
            {
                // An oncoming car always counts as a full crash. A car going the same way counts
                // only if the player closes at 35 or more and the AI has not been hit yet. For
                // example, 120 against 80 crashes, while 100 against 80 falls through to the minor
                // cases below.
                if (!hitFromBack || (relativeSpeed >= 35f && !aiController.isCrashed))
                {
                    // oncoming car, or player is fast enough and ai is not hit yet
                    GameController.instance.recordCrash(collisionType, aiController, true);
                    GameController.instance.playerMadeCrash(collisionType, aiController);

                    CameraController.instance.shakeCamera(currentSpeed);


                    // set broken glass
                    Vector3 aiCarPos = aiController.aiTransform.position;

                    // The broken glass is shown on the side where the AI car is.
                    if (aiCarPos.x < carTransform.position.x)
                    {
                        InGameController.instance.displayBrokenGlass(true);
                    }
                    else
                    {
                        InGameController.instance.displayBrokenGlass(false);
                    }

                    //sparkle
                    if (collisionType == CollisionType.RIGHT)
                    {
                        // Sparks are placed at the player's side edge for side hits, or at the
                        // front edge otherwise.
                        GameController.instance.playCrashParticleAtPos(base.transform.position + (halfWidth * Vector3.right), true);
                    }
                    else if (collisionType == CollisionType.LEFT)
                    {
                        GameController.instance.playCrashParticleAtPos(base.transform.position - (halfWidth * Vector3.right), true);
                    }
                    else
                    {
                        GameController.instance.playCrashParticleAtPos(base.transform.position + (halfLength * Vector3.forward), true);
                    }

                    soundController.playFromPool(AudioType.CRASH);

                    // Same direction matches the AI's speed. Oncoming reverses it, so an AI at 60
                    // leaves the player at -60, moving backwards, which then triggers the
                    // low-speed realign.
                    if (aiController.isSameDirection)
                    {
                        currentSpeed = aiCarSpeed;
                    }
                    else
                    {
                        
                        currentSpeed = -aiCarSpeed;

                    }
                    
                    soundController.fadeOutCarEngineVolume();

                    // Marking the AI as crashed stops later contacts with the same car from being
                    // scored again.
                    aiController.isCrashed = true;
                    aiController.switchStops(true);

                }
                else if (relativeSpeed < 35f && collisionType == CollisionType.RIGHT)
                {
                    // A minor side hit makes the AI yaw away: +1 for a right-side hit and -1 for a
                    // left-side hit. The player's speed is unchanged.
                    if (!aiController.isCrashed)
                    {
                        GameController.instance.recordCrash(collisionType, aiController, false);
                        CameraController.instance.shakeCamera(currentSpeed);

                        aiController.isCrashed = true;
                        aiController.yRotation = 1f;
                        aiController.switchStops(true);

                        soundController.playFromPool(aiController.hornType);
                        soundController.playFromPool(AudioType.HIT);
                    }

                }
                else if (relativeSpeed < 35f && collisionType == CollisionType.LEFT)
                {
                    if (!aiController.isCrashed)
                    {
                        GameController.instance.recordCrash(collisionType, aiController, false);
                        CameraController.instance.shakeCamera(currentSpeed);

                        aiController.isCrashed = true;
                        aiController.yRotation = -1f;
                        aiController.switchStops(true);

                        soundController.playFromPool(aiController.hornType);
                        soundController.playFromPool(AudioType.HIT);
                    }

                }
                else if (relativeSpeed < 35f && collisionType == CollisionType.FRONT)
                {
                    // ai went wild and we crashed with its back
                    carStatus = CarStatus.SMALL_HIT;
                    
                    // Adjust z so car should not get behind other cars due to very close y from bottom
                    Vector3 position = carTransform.position;
                    // Keeps the player's front behind the AI's rear. For example, an AI at z 100
                    // with halfLength 2 and a player halfLength of 2 limit the player to z ≤ 96.
                    position.z = Mathf.Min(position.z, aiController.aiTransform.position.z - aiController.halfLength - halfLength);

                    carTransform.position = position;
                    
                    if (!aiController.isCrashed)
                    {
                        GameController.instance.recordCrash(collisionType, aiController, false);
                        // The player bounces below the AI's speed by half the speed difference,
                        // never rising above its own speed or falling below 0. For example, 90
                        // against 70 gives 70 - 10 = 60.
                        currentSpeed = Mathf.Max(0, Mathf.Min(currentSpeed, aiController.speed - ((currentSpeed - aiController.speed) * 0.5f)));
                        CameraController.instance.shakeCamera(currentSpeed);
                        soundController.playFromPool(aiController.hornType);
                        soundController.playFromPool(AudioType.HIT);


                        aiController.isCrashed = true;
                        aiController.switchStops(true);

                        // A lateral offset beyond ±5 yaws the AI toward that side, and anything
                        // closer sends it straight.
                        float distanceToCarX = carTransform.position.x - aiController.transform.position.x;

                        if (distanceToCarX > 5)
                        {
                            aiController.yRotation = 1f;
                        }
                        else if (distanceToCarX >= -5)
                        {
                            aiController.yRotation = 0f;
                        }
                        else
                        {
                            aiController.yRotation = -1f;
                        }

                    }
                }
                else if (relativeSpeed < 35f && collisionType == CollisionType.BACK)
                {
                    // we are faster than ai and went crazy
                    carStatus = CarStatus.SMALL_HIT;
                    
                    if (!aiController.isCrashed)
                    {
                        GameController.instance.recordCrash(collisionType, aiController, false);
                        CameraController.instance.shakeCamera(currentSpeed);
                        soundController.playFromPool(aiController.hornType);
                        soundController.playFromPool(AudioType.HIT);


                        // The AI is pushed to just under the player's speed. For example, a player
                        // at 80 leaves the AI at 78.
                        aiController.speed = Mathf.Max(0, currentSpeed - 2);
                        aiController.isCrashed = true;
                        aiController.switchStops(true);

                        float distanceToCarX = carTransform.position.x - aiController.transform.position.x;

                        // The straight-ahead band here is ±1, narrower than the ±5 used for front
                        // contacts.
                        if(distanceToCarX > 1.0f)
                        {
                            aiController.yRotation = 1.0f;
                        }
                        else if (distanceToCarX < -1.0f)
                        {
                            aiController.yRotation = -1.0f;
                        }
                        else
                        {
                            aiController.yRotation = 0f;
                        }
                        
                    }
                }
            }
        }
    }

    /// <summary>
    ///     Marks the car as slightly hit for a short time.
    /// </summary>
    private IEnumerator handleFrontSideHit()
    {
        // Holds SMALL_HIT for half a second. It returns to NORMAL only if nothing else has changed
        // the status during that wait.
        this.carStatus = CarStatus.SMALL_HIT;
        yield return new WaitForSeconds(0.5f);

        if (this.carStatus == CarStatus.SMALL_HIT)
        {
            this.carStatus = CarStatus.NORMAL;
        }
    }

    /// <summary>
    ///     AI collider exit event
    /// </summary>
    public void AIColliderExit()
    {
        // Undoes the side-contact strafe override and clears SMALL_HIT, so new crashes can
        // register again.
        currentStrafeSpeed = carData.upgradedHandling;

        if (carStatus == CarStatus.SMALL_HIT)
        {
            carStatus = CarStatus.NORMAL;
        }
    }

    /// <summary>
    /// Called every frame while contact lasts. Side contact changes strafe speed and slows the car
    /// slightly, and front contact keeps the player behind and slower than the AI car.
    /// </summary>
    public void AIColliderStay(CollisionType collisionType, AIController aiController)
    {
        if (collisionType == CollisionType.RIGHT)
        {
            handleRightSideHit();
        }
        else if (collisionType == CollisionType.LEFT)
        {
            handleLeftSideHit();
        }
        else if (collisionType == CollisionType.FRONT)
        {
            if (GameController.gameStatus == GameStatus.INGAME)
            {
                if (carStatus != CarStatus.CRASHED &&
                    carStatus != CarStatus.BLINKING)
                {
                    // For example, an AI at 70 caps the player at 69, while a player already
                    // slower than that keeps its speed.
                    currentSpeed = Mathf.Max(0, Mathf.Min(currentSpeed, aiController.speed - 1));
                    // Adjust z so car should not get behind other cars due to very close y from bottom
                    Vector3 position = carTransform.position;
                    position.z = Mathf.Min(position.z, aiController.aiTransform.position.z - aiController.halfLength - halfLength);
                    carTransform.position = position;
                }
            }
        }
    }


    #region Player Specific
    /// <summary>
    /// Strafe speed is 120 when InputController.steeringAngle is positive and 5 otherwise, so one
    /// steering direction slides off quickly while the other barely moves. Speed drops 1.3 per
    /// second of contact. handleRightSideHit mirrors this with the sign reversed.
    /// </summary>
    private void handleLeftSideHit()
    {
        if (InputController.steeringAngle > 0)
        {
            currentStrafeSpeed = 120f;
        }
        else
        {
            currentStrafeSpeed = 5f;
        }
        currentSpeed -= 1.3f * Time.deltaTime;
    }

    private void handleRightSideHit()
    {
        if (InputController.steeringAngle < 0)
        {
            currentStrafeSpeed = 120f;
        }
        else
        {
            currentStrafeSpeed = 5f;
        }
        currentSpeed -= 1.3f * Time.deltaTime;
    }

    #endregion
    #region General Controller

    /// <summary>
    ///     Extra time trigger square x begining.
    /// </summary>
    public void ExtraTimeColliderEnter()
    {
        GameController.extraTimeRoadStarted();
    }

    public void ExtraTimeColliderExit()
    {
        GameController.extraTimeRoadEnded();
    }

    /// <summary>
    ///     Sets the car color.
    /// </summary>
    /// <param name="color">Color to set.</param>
    public void setColor(CarColor color)
	{
        // Renderer.material gives this renderer its own material instance, so the color does not
        // spread to other cars. When LevelController.instance exists, the level adjusts the color
        // first.
        if (LevelController.instance != null)
        {
            GetComponent<Renderer>().material.color = LevelController.instance.adjustedColor(color.color);
        }
        else
        {
            GetComponent<Renderer>().material.color = color.color;
        }
    }

    /// <summary>
    ///     Sets the car decal.
    /// </summary>
    /// <param name="decal">Decal to set.</param>
    public void setDecal(CarDecal decal)
    {
        GetComponent<Renderer>().material.shader = bodyShader;
    }

    /// <summary>
    ///     Sets the car tire.
    /// </summary>
    /// <param name="tire">Tire to set.</param>
    public void setTires(CarTire tire)
    {
        string tireURL;
        // In game at quality 0, every car gets the low-poly tire regardless of the chosen tire.
        if(MenuController.menuState == MenuState.INGAME && DataController.instance.qualityLevel == 0)
        {
            tireURL = "Tires/lowpoly/model1";
        }
        else 
        {
            tireURL = "Tires/" + tire.folder + "/model";
        }

        GameObject tireResource = Resources.Load(tireURL) as GameObject;
        // Sized for four tires. Index i matches tireContainers[i], so more than four containers
        // would not fit.
        tires = new Transform[4];
        for (int i = 0; i < tireContainers.Length; i++)
        {
            Transform tireContainer = tireContainers[i];

            // destroy children
            for (int j = tireContainer.childCount - 1; j >= 0; j--)
            {
                // Removes tires left by an earlier call before the new one is added.
                Destroy(tireContainer.GetChild(j).gameObject);
            }

            // instantiate tire
            GameObject newTire = Instantiate(tireResource);
            tires[i] = newTire.transform;
            newTire.transform.parent = tireContainer;
            // Scale comes from the container's height. For example, a local y of 0.313 gives
            // (0.313 / 0.625996) × 2 ≈ 1.0.
            newTire.transform.localScale = (tireContainer.localPosition.y / 0.625996f) * 2 * Vector3.one; // tire mesh adjustments are made for 0.625996f
            newTire.transform.localPosition = Vector3.zero;
            newTire.transform.localEulerAngles = Vector3.zero;
            newTire.GetComponent<Renderer>().useLightProbes = true;
            newTire.GetComponent<Renderer>().lightProbeAnchor = lightProbeAnchor;
            // Overwritten for each tire, so the last container's height is the one the update
            // loops use for every tire.
            originalTireHeight = newTire.transform.position.y;
        }
    }

    #endregion

    /// <summary>
    ///     Turns the stop lights of this car fully on.
    /// </summary>
   public void turnStopsOn()
    {
        // Sets _On to 1 for fully lit. turnStopsOff sets 0.5 for dimmed.
        stopsRenderer.sharedMaterial.SetFloat(stopsFloatID, 1f); // with vertex color matters

        // The flare exists only after prepareForGame, so this is skipped in the garage.
        if (inGame)
        {
            gameFlareController.toggle(true);
        }
    }

    /// <summary>
    ///     Dims the stop lights of this car.
    /// </summary>
    public void turnStopsOff()
    {
        stopsRenderer.sharedMaterial.SetFloat(stopsFloatID, 0.5f);

        if (inGame)
        {
            gameFlareController.toggle(false);
        }
    }

    /// <summary>
    /// Relies on the controllers created in prepareForGame.
    /// </summary>
    public void turnExhaustOn()
    {
        foreach (ExhaustController exhaustController in this.exhaustControllers)
        {
            exhaustController.TurnOn();
        }
    }

    public void turnExhaustOff()
    {
        foreach (ExhaustController exhaustController in this.exhaustControllers)
        {
            exhaustController.TurnOff();
        }
    }

    public void enterDarkZone()
    {
        // Tweens the probe anchor over 0.15 s, so the tires lit through it fade toward the level's
        // dark-zone lighting instead of snapping to it.
        Go.to(lightProbeAnchor, 0.15f, new GoTweenConfig().position(LevelController.instance.darkZoneTransform.position, false));
    }

    public void enterLightZone()
    {
        Go.to(lightProbeAnchor, 0.15f, new GoTweenConfig().position(LevelController.instance.lightZoneTransform.position, false));
    }



    #region Multiplayer

    public void recordData()
    {
        // Runs only in multiplayer while recording, at most once per 0.1 s. Each sample adds five
        // floats in the order game time, x, z, pitch and score: the same five values
        // UpdateOpponent reads from each opponent sample.
        if (ApplicationController.gameType == GameType.MULTIPLAYER && GameController.isRecording)
        {
            if (lastPositionSend < Time.time - 0.1f)
            {
                lastPositionSend = Time.time;
                GameController.multiplayerDataCar.Add(GameController.multiplayerGameTime);
                GameController.multiplayerDataCar.Add(carTransform.position.x);
                GameController.multiplayerDataCar.Add(carTransform.position.z);
                GameController.multiplayerDataCar.Add(carTransform.eulerAngles.x);

                GameController.multiplayerDataCar.Add(GameController.selfScore);
            }
        }
    }

    #endregion

    #region opponent
    /// <summary>
    ///     Instantiates the opponent car with the given color, decal, tire and plate.
    /// </summary>
    public static CarController InstantiateOpponent(string model, int colorID, int decalID, int tireID, string plate)
    {
        // Quality 0 loads the "_low" variant of the model.
        string opponentModelURL;
        if (DataController.instance.qualityLevel > 0)
        {
            opponentModelURL = "Cars/" + model;
        }
        else
        {
            opponentModelURL = "Cars/" + model + "_low";
        }
        GameObject opponentResource = Resources.Load(opponentModelURL) as GameObject;
        GameObject opponentCarGameObject = Instantiate(opponentResource);

        if(DataController.instance.qualityLevel == 0)
        {
            Destroy(PlateRenderer.instance.gameObject);
        }

        // carType is set before the setters, and the IDs must be valid indices into the car data's
        // available lists. The shader swap happens before prepareForGame, which then collects the
        // same renderers for blinking.
        CarController carController = opponentCarGameObject.GetComponent<CarController>();
        carController.carType = CarType.OPPONENT;
        carController.setColor(carController.carData.availableColors[colorID]);
        carController.setDecal(carController.carData.availableDecals[decalID]);
        carController.setTires(carController.carData.availableTires[tireID]);
        carController.setPlate(plate);

        carController.SetOpponentShaders();

        carController.prepareForGame();


        return carController;
    }
    #endregion
    #region Player

    /// <summary>
    /// Setup order matters here. halfWidth and halfLength must be set before prepareForGame, which
    /// uses halfWidth to compute availableRoadWidth.
    /// </summary>
    public static CarController InstantiatePlayer(string model)
    {
        string carModel;
        if (DataController.instance.qualityLevel > 0)
        {
            carModel = "Cars/" + model;
        }
        else
        {
            carModel = "Cars/" + model + "_low";
        }


        GameObject carResource = Resources.Load(carModel) as GameObject;
        GameObject carGameObject = Instantiate(carResource);


        if(DataController.instance.qualityLevel == 0)
        {
            Destroy(PlateRenderer.instance.gameObject);
        }

        CarController carController = carGameObject.GetComponent<CarController>();
        // size.x is the car's width and size.y its length, both halved. For example, a size of
        // (1.8, 4.2) gives 0.9 and 2.1.
        carController.halfWidth = carController.carData.size.x / 2;
        carController.halfLength = carController.carData.size.y / 2;
        carController.carType = CarType.PLAYER;
        carController.setColor(carController.carData.lastSelectedColor);
        carController.setDecal(carController.carData.lastSelectedDecal);
        carController.setTires(carController.carData.lastSelectedTire);
        // The stored plate is written back and pushed to PlateRenderer so the visible text matches
        // it.
        carController.setPlate(carController.plate);
        carController.prepareForGame();

        return carController;
    }

    #endregion


    public void setPlate(string newPlate)
    {
        // Writes through the plate property into DataController for this model, then updates the
        // shared PlateRenderer text.
        plate = newPlate;
        PlateRenderer.instance.changeText(plate);
    }

    public void SetOpacity(float opacity)
    {
        // This is a global shader value, so it reaches every shader that reads the property, not
        // just this car's materials.
        Shader.SetGlobalFloat(opponentOpacityShaderID, opacity);
    }

    

	public void SetOpponentShaders() {
        // Each renderer gets its own material instance, and its shader is swapped for the one
        // whose name has "Car" replaced by "Opponent". Shader.Find returns null when no shader
        // with that name is available.
        MeshRenderer[] renderers = this.GetComponentsInChildren<MeshRenderer>();
        for (int i = 0, length = renderers.Length; i < length; i++)
        {
            renderers[i].material.shader = Shader.Find(renderers[i].material.shader.name.Replace("Car", "Opponent"));
        }

        opponentOpacityShaderID = Shader.PropertyToID("_OpponentOpacity");


    }


    void OnDrawGizmosSelected()
    {
        // Editor-only, drawn when the object is selected. It shows a 1.5-high box in local space
        // sized from the car data, plus small green cubes at each exhaust position.
        Gizmos.matrix = transform.localToWorldMatrix;
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireCube(new Vector3(0f, 0.75f, 0f), new Vector3(ApplicationController.getCarWithModel(model).size.x, 1.5f,ApplicationController.getCarWithModel(model).size.y));

        foreach (Vector3 position in ApplicationController.getCarWithModel(model).exhaustPositions)
        {
            Gizmos.color = Color.green;
            Gizmos.DrawWireCube(position, Vector3.one*.05f);
        }
    }

}
