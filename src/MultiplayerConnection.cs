using UnityEngine;
using System;
using System.Collections;
using System.Globalization;
using Newtonsoft.Json.Linq;

/// <summary>
/// A car in a multiplayer race: its look and the upgraded stats the ending screen compares.
/// </summary>
public class MultiplayerCarData
{
	public string CarModel;
	public int ColorID;
	public int DecalID;
	public int TireID;
	public string Plate;
	public float MaxSpeed;
	public float Acceleration;
	public float Handling;
	public float Braking;
	public float Nitro;
}

/// <summary>
/// Talks to the game server for multiplayer races: finds a recorded race to run against, and
/// saves the player's own run for others. The found race is kept in static members for the game
/// scene.
/// </summary>
public class MultiplayerConnection : MonoBehaviour
{
	public class OpponentData
	{
		public string Name;
		public string Country;
		public int Wins;
		public Texture2D PictureTexture;
	}

	public class MultiplayerGameData
	{
		public int Seed;
		public bool SelfFinished;
		public MultiplayerData MultiplayerData;
		public OpponentData Opponent;
	}

	// Access to singleton instance.
	// ==========================================================================================
	private static MultiplayerConnection _instance;
	public static MultiplayerConnection Instance
	{
		get {
			if (_instance == null)
				_instance = FindObjectOfType<MultiplayerConnection>();
			return _instance;
		}
	}

	public static bool isInGame;
	public static MultiPlayerGameType SelectedRoomType;
	public static MultiplayerGameData GameData;
	public static MultiplayerCarData CarData;
	public static MultiplayerCarData OpponentCarData;

	public static Texture SelfCarPicture { get { return carPicture(CarData, ""); } }
	public static Texture OpponentCarPicture { get { return carPicture(OpponentCarData, ""); } }
	public static Texture SelfCarTopPicture { get { return carPicture(CarData, "_top"); } }
	public static Texture OpponentCarTopPicture { get { return carPicture(OpponentCarData, "_top"); } }

	static Texture carPicture(MultiplayerCarData car, string suffix)
	{
		return Resources.Load("CarPictures/" + car.CarModel + suffix) as Texture;
	}

	/// <summary>
	/// The selected car as it is now, with its upgraded stats.
	/// </summary>
	static MultiplayerCarData selectedCarData()
	{
		global::CarData car = ApplicationController.getCarWithModel(DataController.instance.lastSelectedCarModel);
		return new MultiplayerCarData
		{
			CarModel = car.model,
			ColorID = car.lastSelectedColor.index,
			DecalID = car.lastSelectedDecal.index,
			TireID = car.lastSelectedTire.index,
			Plate = DataController.instance.getPlateForCar(car.model),
			MaxSpeed = car.upgradedMaxSpeed,
			Acceleration = car.upgradedAcceleration,
			Handling = car.upgradedHandling,
			Braking = car.upgradedBraking,
			Nitro = car.upgradedNitro
		};
	}

	static WWWForm userForm()
	{
		WWWForm form = new WWWForm();
		form.AddField("user_id", DataController.instance.user_id);
		form.AddField("pass", DataController.instance.pass);
		form.AddField("room", SelectedRoomType.Name);
		form.AddField("name", DataController.instance.username);
		form.AddField("country", ApplicationController.instance.syncedData.countryName ?? "");
		form.AddField("wins", DataController.instance.wins);
		form.AddField("car_model", CarData.CarModel);
		form.AddField("car_color", CarData.ColorID);
		form.AddField("car_decal", CarData.DecalID);
		form.AddField("car_tire", CarData.TireID);
		form.AddField("car_plate", CarData.Plate);
		form.AddField("car_maxspeed", CarData.MaxSpeed.ToString(CultureInfo.InvariantCulture));
		form.AddField("car_acceleration", CarData.Acceleration.ToString(CultureInfo.InvariantCulture));
		form.AddField("car_handling", CarData.Handling.ToString(CultureInfo.InvariantCulture));
		form.AddField("car_braking", CarData.Braking.ToString(CultureInfo.InvariantCulture));
		form.AddField("car_nitro", CarData.Nitro.ToString(CultureInfo.InvariantCulture));
		return form;
	}

	/// <summary>
	/// Asks the server for a race in the selected room and fills GameData, CarData and
	/// OpponentCarData from the answer; the room's bet is taken from the player's coins then.
	/// GameData stays null when the request fails.
	/// </summary>
	public IEnumerator FindGame()
	{
		GameData = null;
		CarData = selectedCarData();

		WWW www = new WWW(Constants.urlMultiplayerFindGame, userForm());
		yield return www;

		if (www.error != null)
		{
			Debug.Log(www.error);
			yield break;
		}

		JObject answer = JObject.Parse(www.text);
		JObject opponent = (JObject)answer["opponent"];
		JObject car = (JObject)answer["car"];
		string positions = (string)answer["positions"];
		string events = (string)answer["events"];

		OpponentCarData = new MultiplayerCarData
		{
			CarModel = (string)car["model"],
			ColorID = (int)car["color"],
			DecalID = (int)car["decal"],
			TireID = (int)car["tire"],
			Plate = (string)car["plate"],
			MaxSpeed = (float)car["maxSpeed"],
			Acceleration = (float)car["acceleration"],
			Handling = (float)car["handling"],
			Braking = (float)car["braking"],
			Nitro = (float)car["nitro"]
		};
		GameData = new MultiplayerGameData
		{
			Seed = (int)answer["seed"],
			MultiplayerData = new MultiplayerData(
				positions == null ? new byte[0] : Convert.FromBase64String(positions),
				events == null ? null : Convert.FromBase64String(events)),
			Opponent = new OpponentData
			{
				Name = (string)opponent["name"],
				Country = (string)opponent["country"],
				Wins = (int)opponent["wins"]
			}
		};

		DataController.instance.removeCoins(SelectedRoomType.Bet, DataController.CoinTransactionType.MULTIPLAYERBET);
	}

	/// <summary>
	/// Sends the player's run (position samples and events, either may be null), its result and
	/// the car to the server, so other players can race against it.
	/// </summary>
	public void SaveGame(byte[] positions, byte[] ingameData, bool didWin, bool finished)
	{
		WWWForm form = userForm();
		form.AddField("seed", GameData.Seed);
		form.AddField("won", didWin ? 1 : 0);
		form.AddField("finished", finished ? 1 : 0);
		form.AddField("positions", positions == null ? "" : Convert.ToBase64String(positions));
		form.AddField("events", ingameData == null ? "" : Convert.ToBase64String(ingameData));
		StartCoroutine(post(new WWW(Constants.urlMultiplayerSaveGame, form)));
	}

	IEnumerator post(WWW www)
	{
		yield return www;
		if (www.error != null)
			Debug.Log(www.error);
	}
}
