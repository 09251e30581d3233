using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The car catalogue, the synced settings and the choices that carry over from the menus into a
/// race. Lives on the user data object that the loader keeps across scenes.
/// </summary>
public class ApplicationController : MonoBehaviour
{
	// Access to singleton instance.
	// ==========================================================================================
	private static ApplicationController _instance;
	public static ApplicationController instance
	{
		get {
			if (_instance == null)
				_instance = FindObjectOfType<ApplicationController>();
			return _instance;
		}
	}

	public List<CarData> cars;
	public StoreData storeData;

	[System.NonSerialized]
	public SyncedData syncedData;

	public static GameType gameType;
	public static LaneType laneType;
	public static string selectedLevel;
	public static bool shouldForwardToStore;
	public static Texture2D playerImageTexture;

	public static CarData getCarWithModel(string model)
	{
		return instance.cars.Find(car => car.model == model);
	}

	public static void displayInterstitial()
	{
		CyraRex.Mediation.DisplayInterstitial();
	}

	void Awake()
	{
		syncedData = new SyncedData { versionCode = Constants.versionCode };

		// The indexes are not serialized, so each car and garage item learns its place here.
		for (int i = 0; i < cars.Count; i++)
		{
			CarData car = cars[i];
			car.index = i;
			for (int j = 0; j < car.availableColors.Length; j++)
				car.availableColors[j].index = j;
			for (int j = 0; j < car.availableDecals.Length; j++)
				car.availableDecals[j].index = j;
			for (int j = 0; j < car.availableTires.Length; j++)
				car.availableTires[j].index = j;
		}
	}

	void Start()
	{
		syncedData.Init();
	}
}
