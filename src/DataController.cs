/*
 * Every persistent player value here is a property or get/set pair that reads and writes
 * ObscuredPrefs directly, with keys built from the car model, the garage item type and index, or
 * the level id; the only cached state is livePrices. The coins property has no setter: addCoins
 * and removeCoins write the new balance and then append an entry to a JSON log of the latest
 * twenty changes. The tickets and volume setters raise static events after writing. While enabled,
 * the component queries the store inventory whenever SyncedData's skus change and fills livePrices
 * from the answer, which getPriceOf reads.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using CyraRex;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The player's data, kept in ObscuredPrefs so it lasts between launches. Lives on the user data
/// object that the loader keeps across scenes.
/// </summary>
public class DataController : MonoBehaviour
{
	// Access to singleton instance.
	// ==========================================================================================
	private static DataController _instance;
	/// <summary>
	/// Looked up lazily with FindObjectOfType and cached; if no DataController exists, it returns
	/// null and searches again on the next access.
	/// </summary>
	public static DataController instance
	{
		get {
			if (_instance == null)
				_instance = FindObjectOfType<DataController>();
			return _instance;
		}
	}

	/// <summary>
	/// Logged by name through ToString, so renaming a member changes the type text stored in the
	/// transaction log.
	/// </summary>
	public enum CoinTransactionType
	{
		LEVELPURCHASE,
		MULTIPLAYERBET,
		MULTIPLAYERWIN,
		MINIGAME,
		STOREPURCHASE
	}

	/// <summary>
	/// One log entry: amount is signed (negative for removals) and balance is the coin total after
	/// the change.
	/// </summary>
	[Serializable]
	public class CoinTransaction
	{
		public string type;
		public int amount;
		public int balance;
	}

	/// <summary>
	/// How many of the latest coin transactions are kept for the next settings sync.
	/// </summary>
	private const int keptCoinTransactions = 20;

	/// <summary>
	/// Raised by the tickets setter after every write, even when the value is unchanged.
	/// </summary>
	public delegate void ticketsChangedHandler();
	public static event ticketsChangedHandler ticketsChanged;

	/// <summary>
	/// Handlers receive the value that was just stored.
	/// </summary>
	public delegate void volumeChangedHandler(float newVolume);
	public static event volumeChangedHandler musicVolumeChanged;
	public static event volumeChangedHandler sfxVolumeChanged;

	/// <summary>
	/// Store prices by sku from the last inventory query; null until the store has answered.
	/// </summary>
	private Dictionary<string, string> livePrices;

	#region Coins and tickets

	/// <summary>
	/// Read fresh from the prefs on each access, so changes from add and remove show at once.
	/// </summary>
	public int coins
	{
		get { return ObscuredPrefs.GetInt("coins"); }
	}

	/// <summary>
	/// The balance is written before logging, because recordCoinTransaction reads coins for the
	/// entry's balance: with 100 coins, addCoins(50) stores 150 and logs amount 50, balance 150.
	/// </summary>
	public void addCoins(int amount, CoinTransactionType type)
	{
		ObscuredPrefs.SetInt("coins", coins + amount);
		recordCoinTransaction(type, amount);
	}

	/// <summary>
	/// There is no lower bound here: removing 50 from 30 coins stores -20 and logs amount -50.
	/// </summary>
	public void removeCoins(int amount, CoinTransactionType type)
	{
		ObscuredPrefs.SetInt("coins", coins - amount);
		recordCoinTransaction(type, -amount);
	}

	/// <summary>
	/// The log round-trips through JSON on every call: deserialize, append, trim, serialize back.
	/// </summary>
	void recordCoinTransaction(CoinTransactionType type, int amount)
	{
		List<CoinTransaction> transactions = JsonConvert.DeserializeObject<List<CoinTransaction>>(latestCointransactions);
		transactions.Add(new CoinTransaction { type = type.ToString(), amount = amount, balance = coins });
		// One entry is added per call, so removing the oldest one keeps the log at twenty: a
		// twenty-first entry pushes out index 0.
		if (transactions.Count > keptCoinTransactions)
			transactions.RemoveAt(0);
		ObscuredPrefs.SetString("coinTransactions", JsonConvert.SerializeObject(transactions));
	}

	/// <summary>
	/// The latest coin transactions as a JSON array, oldest first.
	/// </summary>
	public string latestCointransactions
	{
		// The "[]" default makes the first deserialization return an empty list instead of null.
		get { return ObscuredPrefs.GetString("coinTransactions", "[]"); }
	}

	public int tickets
	{
		get { return ObscuredPrefs.GetInt("tickets"); }
		set {
			ObscuredPrefs.SetInt("tickets", value);
			// The event is null when nothing has subscribed, so it is only invoked when someone
			// listens.
			if (ticketsChanged != null)
				ticketsChanged();
		}
	}

	#endregion

	#region Settings

	public float musicVolume
	{
		// Full volume (1) until the player changes it.
		get { return ObscuredPrefs.GetFloat("musicVolume", 1f); }
		set {
			ObscuredPrefs.SetFloat("musicVolume", value);
			if (musicVolumeChanged != null)
				musicVolumeChanged(value);
		}
	}

	public float sfxVolume
	{
		get { return ObscuredPrefs.GetFloat("sfxVolume", 1f); }
		set {
			ObscuredPrefs.SetFloat("sfxVolume", value);
			if (sfxVolumeChanged != null)
				sfxVolumeChanged(value);
		}
	}

	/// <summary>
	/// 0 uses the low-poly cars and tires, 2 turns on every effect.
	/// </summary>
	public int qualityLevel
	{
		// Defaults to 2, the full-effects level, until the player picks another.
		get { return ObscuredPrefs.GetInt("qualityLevel", 2); }
		set { ObscuredPrefs.SetInt("qualityLevel", value); }
	}

	#endregion

	#region Synced user fields

	public int user_id
	{
		get { return ObscuredPrefs.GetInt("user_id"); }
		set { ObscuredPrefs.SetInt("user_id", value); }
	}

	public string pass
	{
		get { return ObscuredPrefs.GetString("pass"); }
		set { ObscuredPrefs.SetString("pass", value); }
	}

	public string username
	{
		// Falls back to "Player" until a name is stored.
		get { return ObscuredPrefs.GetString("username", "Player"); }
		set { ObscuredPrefs.SetString("username", value); }
	}

	public int wins
	{
		get { return ObscuredPrefs.GetInt("wins"); }
		set { ObscuredPrefs.SetInt("wins", value); }
	}

	public string pushToken
	{
		get { return ObscuredPrefs.GetString("pushToken"); }
		set { ObscuredPrefs.SetString("pushToken", value); }
	}

	public int launchCount
	{
		get { return ObscuredPrefs.GetInt("launchCount"); }
		set { ObscuredPrefs.SetInt("launchCount", value); }
	}

	public string purchasedSKUS
	{
		get { return ObscuredPrefs.GetString("purchasedSKUS"); }
		set { ObscuredPrefs.SetString("purchasedSKUS", value); }
	}

	public int offerAppCompleted
	{
		get { return ObscuredPrefs.GetInt("offerAppCompleted"); }
		set { ObscuredPrefs.SetInt("offerAppCompleted", value); }
	}

	public int miniGameSpinCount
	{
		get { return ObscuredPrefs.GetInt("miniGameSpinCount"); }
		set { ObscuredPrefs.SetInt("miniGameSpinCount", value); }
	}

	public string advertising_id
	{
		get { return ObscuredPrefs.GetString("advertising_id"); }
		set { ObscuredPrefs.SetString("advertising_id", value); }
	}

	public int adImpressions
	{
		get { return ObscuredPrefs.GetInt("adImpressions"); }
		set { ObscuredPrefs.SetInt("adImpressions", value); }
	}

	public int adClicks
	{
		get { return ObscuredPrefs.GetInt("adClicks"); }
		set { ObscuredPrefs.SetInt("adClicks", value); }
	}

	public string referrer
	{
		// Not kept in the prefs; Tools supplies it on each read.
		get { return Tools.referrer; }
	}

	public bool campaignAudiR8Completed
	{
		get { return ObscuredPrefs.GetBool("campaignAudiR8Completed"); }
		set { ObscuredPrefs.SetBool("campaignAudiR8Completed", value); }
	}

	#endregion

	#region Cars

	public string lastSelectedCarModel
	{
		// When nothing has been saved, the default is the first car in the catalogue, so
		// ApplicationController must exist and hold at least one car.
		get { return ObscuredPrefs.GetString("lastSelectedCarModel", ApplicationController.instance.cars[0].model); }
		set { ObscuredPrefs.SetString("lastSelectedCarModel", value); }
	}

	public bool isCarPurchased(string model)
	{
		// The key is "car_" + model + "_purchased", so purchases are tracked per model name and
		// not per catalogue index.
		return ObscuredPrefs.GetBool("car_" + model + "_purchased");
	}

	public void setCarPurchased(string model, bool isPurchased)
	{
		ObscuredPrefs.SetBool("car_" + model + "_purchased", isPurchased);
	}

	/// <summary>
	/// The first item of each kind comes with the car.
	/// </summary>
	public bool isGarageItemPurchased(string model, GarageItem item)
	{
		// The index is set in ApplicationController.Awake, so it must have run before this check.
		// Index 0 counts as owned without any key, which also makes every per-car selection
		// default (0) an owned item.
		return item.index == 0 || ObscuredPrefs.GetBool("car_" + model + "_" + item.type + "_" + item.index);
	}

	public void setGarageItemPurchased(string model, GarageItem item)
	{
		// Only a true value is ever written; for index 0 the key is stored but never consulted.
		ObscuredPrefs.SetBool("car_" + model + "_" + item.type + "_" + item.index, true);
	}

	/// <summary>
	/// Whether the car that the daily wheel guarantees is owned.
	/// </summary>
	public bool guaranteedCarWon
	{
		// Reads the catalogue car at index Constants.guaranteedCar, not a pref key of its own.
		get { return ApplicationController.instance.cars[Constants.guaranteedCar].isPurchased; }
	}

	public int getLastSelectedColorForCar(string model)
	{
		// A car with no stored choice returns 0, its first color.
		return ObscuredPrefs.GetInt("car_" + model + "_color");
	}

	public void setLastSelectedColorForCar(string model, int index)
	{
		ObscuredPrefs.SetInt("car_" + model + "_color", index);
	}

	public int getLastSelectedDecalForCar(string model)
	{
		return ObscuredPrefs.GetInt("car_" + model + "_decal");
	}

	public void setLastSelectedDecalForCar(string model, int index)
	{
		ObscuredPrefs.SetInt("car_" + model + "_decal", index);
	}

	public int getLastSelectedTiresForCar(string model)
	{
		return ObscuredPrefs.GetInt("car_" + model + "_tires");
	}

	public void setLastSelectedTiresForCar(string model, int index)
	{
		ObscuredPrefs.SetInt("car_" + model + "_tires", index);
	}

	public string getPlateForCar(string model)
	{
		return ObscuredPrefs.GetString("car_" + model + "_plate");
	}

	public void setPlateForCar(string model, string plate)
	{
		ObscuredPrefs.SetString("car_" + model + "_plate", plate);
	}

	#endregion

	#region Upgrades

	public int getAccelerationUpgradeLevelForCar(string model)
	{
		// Upgrade levels start at 0 for a car that has never been upgraded.
		return ObscuredPrefs.GetInt("car_" + model + "_acceleration");
	}

	public int getBrakingUpgradeLevelForCar(string model)
	{
		return ObscuredPrefs.GetInt("car_" + model + "_braking");
	}

	public int getHandlingUpgradeLevelForCar(string model)
	{
		return ObscuredPrefs.GetInt("car_" + model + "_handling");
	}

	public int getMaxSpeedUpgradeLevelForCar(string model)
	{
		return ObscuredPrefs.GetInt("car_" + model + "_maxSpeed");
	}

	public int getNitroUpgradeLevelForCar(string model)
	{
		return ObscuredPrefs.GetInt("car_" + model + "_nitro");
	}

	public void increaseAccelerationUpgradeLevel(string model)
	{
		// Each increase reads the current level and writes it plus one; there is no maximum here.
		ObscuredPrefs.SetInt("car_" + model + "_acceleration", getAccelerationUpgradeLevelForCar(model) + 1);
	}

	public void increaseBrakingSpeedUpgradeLevel(string model)
	{
		ObscuredPrefs.SetInt("car_" + model + "_braking", getBrakingUpgradeLevelForCar(model) + 1);
	}

	public void increaseStrafeSpeedUpgradeLevel(string model)
	{
		// Stores under the "_handling" key, the one getHandlingUpgradeLevelForCar reads.
		ObscuredPrefs.SetInt("car_" + model + "_handling", getHandlingUpgradeLevelForCar(model) + 1);
	}

	public void increaseMaxSpeedUpgradeLevel(string model)
	{
		ObscuredPrefs.SetInt("car_" + model + "_maxSpeed", getMaxSpeedUpgradeLevelForCar(model) + 1);
	}

	public void increaseNitroUpgradeLevel(string model)
	{
		ObscuredPrefs.SetInt("car_" + model + "_nitro", getNitroUpgradeLevelForCar(model) + 1);
	}

	#endregion

	#region Levels and records

	public string lastSelectedLevel
	{
		get { return ObscuredPrefs.GetString("lastSelectedLevel"); }
		set { ObscuredPrefs.SetString("lastSelectedLevel", value); }
	}

	public bool isLevelUnlocked(string levelID)
	{
		return ObscuredPrefs.GetBool("level_" + levelID + "_unlocked");
	}

	public void unlockLevel(string levelID)
	{
		ObscuredPrefs.SetBool("level_" + levelID + "_unlocked", true);
	}

	/// <summary>
	/// Keeps the best (lowest) time for a race distance; true when this time is a new best.
	/// </summary>
	public bool setHighScoreForDistance(int distance, float time)
	{
		// One key per distance, for example "highscore_distance_5".
		string key = "highscore_distance_" + distance;
		// Lower is better, and a tie is not a new best: with 95.2 stored, 95.2 returns false while
		// 94.0 is stored and returns true. The first time for a distance is always stored.
		if (ObscuredPrefs.HasKey(key) && ObscuredPrefs.GetFloat(key) <= time)
			return false;
		ObscuredPrefs.SetFloat(key, time);
		return true;
	}

	#endregion

	#region Ads and store

	/// <summary>
	/// Counts multiplayer races; true once every interstitialsMinIntervalMulti races.
	/// </summary>
	public bool shouldDisplayInterstitialsForMulti
	{
		get {
			// Every read counts one race and has a side effect. With an interval of 3, three reads
			// return false, false, true, and the counter resets to 0 on the true one.
			int races = ObscuredPrefs.GetInt("multiRacesSinceInterstitial") + 1;
			bool display = races >= ApplicationController.instance.syncedData.interstitialsMinIntervalMulti;
			ObscuredPrefs.SetInt("multiRacesSinceInterstitial", display ? 0 : races);
			return display;
		}
	}

	/// <summary>
	/// The store's live price for a sku, or null while the inventory has not answered for it.
	/// </summary>
	public string getPriceOf(string sku)
	{
		string price;
		// livePrices stays null until the first inventory answer, so every sku returns null before
		// that.
		if (livePrices != null && livePrices.TryGetValue(sku, out price))
			return price;
		return null;
	}

	void skusChanged()
	{
		// Answered through GarnodorManager.queryInventorySucceededEvent, which inventoryQueried
		// handles.
		IAB.queryInventory(ApplicationController.instance.syncedData.skus.ToArray());
	}

	void inventoryQueried(QueryInventoryResult result)
	{
		// A fresh dictionary replaces the old one, so a sku missing from the latest answer returns
		// null afterwards.
		livePrices = new Dictionary<string, string>();
		foreach (SkuInfo sku in result.skus)
		{
			livePrices[sku.productId] = sku.price;
		}
	}

	#endregion

	void Awake()
	{
		// Adds one each time this component awakes.
		launchCount++;
	}

	void OnEnable()
	{
		// The handlers are attached to static events, which keep a reference to this object;
		// OnDisable detaches them, so a disabled instance stops receiving calls.
		SyncedData.skusChanged += skusChanged;
		GarnodorManager.queryInventorySucceededEvent += inventoryQueried;
	}

	void OnDisable()
	{
		SyncedData.skusChanged -= skusChanged;
		GarnodorManager.queryInventorySucceededEvent -= inventoryQueried;
	}
}
