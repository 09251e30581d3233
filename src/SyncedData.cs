/*
 * Keeps the game's server-driven settings and exchanges them with a web endpoint. Init loads
 * cached settings JSON from ObscuredPrefs, then starts a full sync; later syncs go through
 * SyncWithWeb, which waits for any running sync before posting a form built by FormData. Server
 * settings are saved back to ObscuredPrefs and copied field by field onto this object, and static
 * events tell listeners which groups of values changed. isReady and isSyncing are the shared state
 * that controls event firing and keeps syncs from overlapping.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using CodeStage.AntiCheat.ObscuredTypes;

[System.Serializable]
public class SyncedData
{
	public List<ExitApp> exitApps;
	public List<MultiPlayerGameType> gameTypes;
	public List<Promotion> promotions;
	public StarterPackData starterPack;
	public List<FreeOfferData> freeOffers;
	public List<string> skus;
	public int interstitialsMinInterval;
	public int interstitialsMinIntervalMulti;
	public string campaignAudiR8Link;
	public int campaignAudiR8Count;
	public bool videosEnabled;
	public bool multiplayerEnabled;
	public bool mailInviteEnabled;
	public bool newVersion;
	public int multiplayerCarLimit;
	public float admobCPC;
	public float rematchMaxDiff;
	public float rematchPercent;
	public int freeCoinsForMultiplayer;
	public int emailBatchInterval;
	public string countryCode;
	public string countryName;
	public int versionCode;

	public delegate void skusChangedHandler();
	public static event skusChangedHandler skusChanged;

	public delegate void videoSettingsChangedHandler();
	public static event videoSettingsChangedHandler videoSettingsChanged;

	public delegate void offersChangedHandler();
	public static event offersChangedHandler offersChanged;

	public delegate void exitAppsChangedHandler();
	public static event exitAppsChangedHandler exitAppsChanged;

	public delegate void userIDChangedHandler();
	public static event userIDChangedHandler userIDChanged;

	public delegate void settingsReadyHandler();
	public static event settingsReadyHandler settingsReady;

	public delegate void campaignsChangedHandler();
	public static event campaignsChangedHandler campaignsChanged;

	/// <summary>
	/// False until Init finishes loading the cache, so that load copies values without raising
	/// change events.
	/// </summary>
	private bool isReady;
	/// <summary>
	/// Set for the whole life of one SyncWithWebEnumerator run; WaitAndSync polls it so requests
	/// run one after another.
	/// </summary>
	private bool isSyncing;

	/// <summary>
	/// Collects the player's state from DataController and ApplicationController into one POST
	/// form. The sync type is sent as its enum name.
	/// </summary>
	public static WWWForm FormData(SyncType syncType)
	{
		WWWForm form = new WWWForm();
		form.AddField("user_id", DataController.instance.user_id);
		form.AddField("pass", DataController.instance.pass);
		form.AddField("uuid", SystemInfo.deviceUniqueIdentifier);
		form.AddField("os", "android");
		// A player id field is added only while the PGS sign-in check is true.
		if (CyraRex.PGS.IsSignedIn)
			form.AddField("gpgs_id", CyraRex.PGS.GetLocalPlayerInfo().playerId);

		form.AddField("sync_type", syncType.ToString());

		form.AddField("name", DataController.instance.username);
		form.AddField("wins", DataController.instance.wins);
		form.AddField("token", DataController.instance.pushToken);

		form.AddField("launchcount", DataController.instance.launchCount);

		form.AddField("coins", DataController.instance.coins);

		form.AddField("purchased_skus", DataController.instance.purchasedSKUS);

		form.AddField("offer_app_completed", DataController.instance.offerAppCompleted);

		form.AddField("tickets", DataController.instance.tickets);

		// Repeats the "cars[]" key once for each purchased car, so the server receives a list of
		// models.
		foreach (CarData cdata in ApplicationController.instance.cars)
			if (cdata.isPurchased)
				form.AddField("cars[]", cdata.model);

		form.AddField("minigame_spin_count", DataController.instance.miniGameSpinCount);

		form.AddField("advertising_id", DataController.instance.advertising_id);

		form.AddField("ad_impressions", DataController.instance.adImpressions);
		form.AddField("ad_clicks", DataController.instance.adClicks);
		form.AddField("referrer", DataController.instance.referrer);
		form.AddField("language", I2.Loc.LocalizationManager.CurrentLanguageCode);
		form.AddField("version", Constants.versionCode);
		form.AddField("quality", DataController.instance.qualityLevel);
		form.AddField("coin_transactions", DataController.instance.latestCointransactions);

		return form;
	}

	public void Init()
	{
		string json = ObscuredPrefs.GetString("settings");
		// A cached copy is applied only if its versionCode is at least this object's own;
		// otherwise it is deleted. A parse failure is only logged, so isReady is still set and the
		// sync below still runs.
		if (json != string.Empty)
		{
			try
			{
				SyncedData data = JsonConvert.DeserializeObject<SyncedData>(json);
				if (data.versionCode >= this.versionCode)
					SetValuesWithObject(data);
				else
					ObscuredPrefs.DeleteKey("settings");
			}
			catch
			{
				Debug.Log("Settings deserilization error");
			}
		}
		isReady = true;
		SyncWithWeb(SyncType.ALL);
	}

	/// <summary>
	/// Copies every public field from data onto this object by reflection. Values are compared as
	/// their JSON text, so lists that have equal contents count as unchanged.
	/// </summary>
	private void SetValuesWithObject(SyncedData data)
	{
		FieldInfo[] fields = this.GetType().GetFields();
		// These locals hide the static events of the same names, which is why the events below are
		// qualified with SyncedData.
		bool skusChanged = false;
		bool freeOffersChanged = false;
		bool exitAppsChanged = false;
		bool campaignChanged = false;
		bool videoSettingsChanged = false;

		foreach (FieldInfo fieldInfo in fields)
		{
			object myVal = fieldInfo.GetValue(this);
			object theirVal = fieldInfo.GetValue(data);
			string myValString = JsonConvert.SerializeObject(myVal);
			string theirValString = JsonConvert.SerializeObject(theirVal);
			// Change detection runs only after Init. When Init applies the cached copy, the values
			// are copied but no events fire.
			if (isReady)
			{
				if (!skusChanged && fieldInfo.Name.Equals("skus") && !myValString.Equals(theirValString))
					skusChanged = true;
				else if (!exitAppsChanged && fieldInfo.Name.Equals("exitApps") && !myValString.Equals(theirValString))
					exitAppsChanged = true;
				else if (!freeOffersChanged && fieldInfo.Name.Equals("freeOffers") && !myValString.Equals(theirValString))
					freeOffersChanged = true;
				else if (!campaignChanged && fieldInfo.Name.StartsWith("campaign") && !myValString.Equals(theirValString))
					campaignChanged = true;
				else if (!videoSettingsChanged && fieldInfo.Name.Equals("videosEnabled") && !myValString.Equals(theirValString))
					videoSettingsChanged = true;
			}
		
			// Null reference fields from the server keep the current value. Value-type fields such
			// as ints and bools are never null, so they are always overwritten.
			if (theirVal != null)
				fieldInfo.SetValue(this, theirVal);
		}

		// Events fire only after every field has been copied, so a handler reads a fully updated
		// object.
		if (skusChanged && SyncedData.skusChanged != null)
			SyncedData.skusChanged();

		if (freeOffersChanged && SyncedData.offersChanged != null)
			SyncedData.offersChanged();

		if (exitAppsChanged && SyncedData.exitAppsChanged != null)
			SyncedData.exitAppsChanged();

		if (campaignChanged && SyncedData.campaignsChanged != null)
			SyncedData.campaignsChanged();

		if (videoSettingsChanged && SyncedData.videoSettingsChanged != null)
			SyncedData.videoSettingsChanged();
	}

	/// <summary>
	/// SyncedData is not a MonoBehaviour, so it borrows ApplicationController to run its
	/// coroutines.
	/// </summary>
	public void SyncWithWeb(SyncType syncType)
	{
		ApplicationController.instance.StartCoroutine(WaitAndSync(syncType));
	}

	public IEnumerator SyncWithWebEnumerator(SyncType syncType)
	{
		isSyncing = true;

		WWWForm form = FormData(syncType);

		WWW www = new WWW("https://game-server.example/cmd/sync", form);

		yield return www;

		if (www.error == null)
		{
			try
			{
				SyncData data = JsonConvert.DeserializeObject<SyncData>(www.text);
				if (data != null)
				{
					// Settings data
					if (syncType != SyncType.USER && data.settings != null)
					{
						ObscuredPrefs.SetString("settings", JsonConvert.SerializeObject(data.settings));
						SetValuesWithObject(data.settings);
					}

					// User ID

					if (syncType != SyncType.SETTINGS && data.userID > 0 && DataController.instance.user_id != data.userID)
					{
						DataController.instance.user_id = data.userID;
						if (SyncedData.userIDChanged != null)
							SyncedData.userIDChanged();
					}

					if (syncType != SyncType.SETTINGS && data.pass != null)
						DataController.instance.pass = data.pass;
				}
				else
					Debug.Log("gecersiz settings datasi");
			}
			catch(System.Exception e)
			{
				Debug.Log(www.text);
				Debug.Log(e.Message);
			}
		}

		// Reached after both HTTP errors and handled exceptions, so a failed sync does not block
		// the syncs waiting on it.
		isSyncing = false;
	}

	public IEnumerator WaitAndSync(SyncType syncType)
	{
		// Polls every half second until the running sync clears isSyncing.
		while (isSyncing) 
		{
			yield return new WaitForSeconds(0.5f);
		} 

		ApplicationController.instance.StartCoroutine(SyncWithWebEnumerator(syncType));
	}
}
