// The engine's part: the user data object (car catalogue and store packs as the prefab's
// inspector would hold them) and the prefabs the scripts load from Resources, with blank
// placeholder art.
using System.Collections.Generic;
using UnityEngine;
using PigeonCoopToolkit.Effects.Trails;

public static class Catalogue
{
	/// <summary>
	/// Tire folder names. Each car gets one CarTire per entry, in this order, and registerPrefabs
	/// registers a Tires/&lt;folder&gt;/model prefab per entry, so a name added here shows up in
	/// both places.
	/// </summary>
	public static readonly string[] tireFolders = { "classic", "sport", "offroad" };

	/// <summary>
	/// Every car shares the same upgrade caps (5 each), the 2 by 4.4 size, two exhaust points
	/// mirrored at x ±0.4 on the rear (z -2.2), two colours and one decal folder. Only the
	/// arguments differ between models.
	/// </summary>
	static CarData car(string model, int price, float maxSpeed, float acceleration, float handling, float braking, float nitro, bool hasExtraLife)
	{
		CarData car = new CarData
		{
			model = model, price = price, hasExtraLife = hasExtraLife,
			maxSpeed = maxSpeed, acceleration = acceleration, handling = handling, braking = braking, nitro = nitro,
			maxSpeedMaxUpgrades = 5, accelerationMaxUpgrades = 5, handlingMaxUpgrades = 5, brakingMaxUpgrades = 5, nitroMaxUpgrades = 5,
			size = new Vector2(2f, 4.4f),
			exhaustPositions = new[] { new Vector3(0.4f, 0.3f, -2.2f), new Vector3(-0.4f, 0.3f, -2.2f) },
			availableColors = new[] { new CarColor { color = Color.red }, new CarColor { color = new Color(0.1f, 0.3f, 0.9f) } },
			availableDecals = new[] { new CarDecal { folder = "0" } },
			availableTires = new CarTire[tireFolders.Length]
		};
		// availableTires was sized from tireFolders, so this fills every slot: with three folders,
		// slots 0, 1 and 2 get classic, sport and offroad.
		for (int i = 0; i < tireFolders.Length; i++)
			car.availableTires[i] = new CarTire { folder = tireFolders[i] };
		return car;
	}

	/// <summary>
	/// A new list is built on each call, so a caller that changes a CarData does not change later
	/// results. The first two models cost 0 and have no extra life; the last two cost 40000 and
	/// 90000 and have one.
	/// </summary>
	public static List<CarData> cars()
	{
		return new List<CarData>
		{
			car("hatchback", 0, 150f, 30f, 100f, 120f, 2f, false),
			car("sedan", 0, 170f, 35f, 110f, 130f, 3f, false),
			car("muscle", 40000, 195f, 45f, 120f, 150f, 4f, true),
			car("audi_r8", 90000, 220f, 55f, 140f, 170f, 5f, true)
		};
	}

	/// <summary>
	/// A new StoreData is built on each call. Pack fields not set here (discount, popular, adFree)
	/// keep their defaults. MenuScene names each pack's container by its sku or id, and MenuRun
	/// buys packs by these same strings.
	/// </summary>
	public static StoreData store()
	{
		return new StoreData
		{
			coinPacks = new List<CoinPackData>
			{
				new CoinPackData { sku = "coins_small", coins = 5000, price = "$0.99" },
				new CoinPackData { sku = "coins_medium", coins = 30000, price = "$4.99", discount = 20, popular = true },
				new CoinPackData { sku = "coins_large", coins = 80000, price = "$9.99", discount = 40, adFree = true }
			},
			ticketPacks = new List<TicketPackData>
			{
				new TicketPackData { id = "tickets_small", ticket = 3, price = "$0.99" },
				new TicketPackData { id = "tickets_large", ticket = 10, price = "$2.99", adFree = true }
			}
		};
	}

	/// <summary>
	/// The object the loader keeps across scenes: player data, catalogue and the multiplayer link.
	/// </summary>
	public static GameObject userDataPrefab()
	{
		return Host.Prefab(delegate
		{
			GameObject userData = new GameObject("UserData");
			userData.AddComponent<DataController>();
			ApplicationController application = userData.AddComponent<ApplicationController>();
			// cars() and store() run again inside the delegate, so each build of the prefab gets
			// its own lists.
			application.cars = cars();
			application.storeData = store();
			userData.AddComponent<MultiplayerConnection>();
			return userData;
		});
	}

	/// <summary>
	/// Creates the user data object as the loader does, kept across scene loads.
	/// </summary>
	public static void createUserData()
	{
		// The copy is made inside Host.LoadScene and marked DontDestroyOnLoad. MenuRun.launch
		// calls this before loading the main menu, so the object is already there when the menu
		// scene is built.
		Host.LoadScene(delegate
		{
			Object.DontDestroyOnLoad(Object.Instantiate(userDataPrefab()));
		});
	}

	/// <summary>
	/// Makes a named child with a MeshRenderer at a local position; carPrefab uses it for each
	/// visible part of the car.
	/// </summary>
	static MeshRenderer part(string name, Transform parent, Vector3 position)
	{
		MeshRenderer renderer = Build.add<MeshRenderer>(name, parent);
		renderer.transform.localPosition = position;
		return renderer;
	}

	/// <summary>
	/// The delegate captures data, so the object's name and the controller's model come from this
	/// car's CarData.
	/// </summary>
	static GameObject carPrefab(CarData data)
	{
		return Host.Prefab(delegate
		{
			GameObject go = new GameObject(data.model);
			Transform t = go.transform;
			go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Car/Body"));
			CarController car = go.AddComponent<CarController>();
			car.model = data.model;
			car.bodyShader = Shader.Find("Car/Body");
			car.bodyWithDecalShader = Shader.Find("Car/BodyDecal");
			string[] tireNames = { "tire_front_left", "tire_front_right", "tire_back_left", "tire_back_right" };
			car.tireContainers = new Transform[4];
			for (int i = 0; i < 4; i++)
				car.tireContainers[i] = part(tireNames[i], t, new Vector3(i % 2 == 0 ? -0.85f : 0.85f, 0.33f, i < 2 ? 1.4f : -1.4f)).transform;
			car.lightProbeAnchor = Build.obj("lightProbeAnchor", t).transform;
			car.plateTransform = part("plate", t, new Vector3(0f, 0.4f, -2.2f)).transform;
			car.plateTransform.gameObject.AddComponent<MeshCollider>();
			car.shadowGameTransform = part("shadow_game", t, Vector3.zero).transform;
			car.shadowGarageTransform = part("shadow_garage", t, Vector3.zero).transform;
			car.stopsRenderer = part("stop_middle", t, new Vector3(0f, 0.6f, -2.2f));
			// The flare is a child renderer of the car and the only entry in the flare
			// controller's array.
			go.AddComponent<GameFlareController>().flares = new Renderer[] { part("flare", t, new Vector3(0f, 0.6f, -2.3f)) };
			return go;
		});
	}

	/// <summary>
	/// With playOnAwake off, the effect does not start when it is instantiated; it plays only when
	/// a script starts it.
	/// </summary>
	static GameObject particlePrefab(string name)
	{
		return Host.Prefab(delegate
		{
			ParticleSystem particle = Build.add<ParticleSystem>(name);
			particle.playOnAwake = false;
			return particle.gameObject;
		});
	}

	/// <summary>
	/// Registers every prefab the scripts load through Resources.
	/// </summary>
	public static void registerPrefabs()
	{
		// Each model is registered under two paths, its name and name_low, which point at the same
		// prefab object. It also gets a 256x128 picture and a 64x128 top-view picture.
		foreach (CarData data in cars())
		{
			GameObject prefab = carPrefab(data);
			Resources.Register("Cars/" + data.model, prefab);
			Resources.Register("Cars/" + data.model + "_low", prefab);
			Resources.Register("CarPictures/" + data.model, new Texture2D(256, 128));
			Resources.Register("CarPictures/" + data.model + "_top", new Texture2D(64, 128));
		}
		foreach (string folder in tireFolders)
			Resources.Register("Tires/" + folder + "/model", Host.Prefab(delegate { return Build.add<MeshRenderer>("tire_" + folder).gameObject; }));
		Resources.Register("Tires/lowpoly/model1", Host.Prefab(delegate { return Build.add<MeshRenderer>("tire_lowpoly").gameObject; }));

		Resources.Register("Effects/muzzle", particlePrefab("muzzle"));
		Resources.Register("Effects/skidSmoke", particlePrefab("skidSmoke"));
		Resources.Register("Effects/skidTrail", Host.Prefab(delegate { return Build.add<Trail>("skidTrail").gameObject; }));
		// The flame particle system sits on the same object as the ExhaustController and is stored
		// in its flame field, with autoplay off.
		Resources.Register("Effects/exhaust", Host.Prefab(delegate
		{
			ExhaustController exhaust = Build.add<ExhaustController>("exhaust");
			exhaust.flame = exhaust.gameObject.AddComponent<ParticleSystem>();
			exhaust.flame.playOnAwake = false;
			return exhaust.gameObject;
		}));
	}
}
