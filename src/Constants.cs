/*
 * Gathers the compile-time constants the game shares: identifiers for achievements, leaderboards
 * and events, achievement tier thresholds, social and store links, notification intervals, car
 * stat ceilings and server endpoints. Every member is const, so it is read through the class name
 * and never needs an instance or the MonoBehaviour base. C# copies const values into each place
 * that uses them when that code is built, so an edit here takes effect only once the dependent
 * code rebuilds.
 */
using UnityEngine;

public class Constants : MonoBehaviour {

	public const string appName = "Racing Fever";
	public const int versionCode = 69;
	public const string versionName = "1.5.18";
	/// <summary>
	/// Because isROW is const, any branch that tests it is fixed when the code is built, not at run
	/// time.
	/// </summary>
	public const bool isROW = false;

	/// <summary>
	/// Bronze, silver and gold each have an identifier for the same eight achievements, and the
	/// threshold blocks below repeat that order.
	/// </summary>
	public const string achievementNoBrakeBronze = "ACHIEVEMENT_ID_NO_BRAKE_BRONZE";
	public const string achievementAroundTheWorldBronze = "ACHIEVEMENT_ID_AROUND_THE_WORLD_BRONZE";
	public const string achievementTheChampionBronze = "ACHIEVEMENT_ID_THE_CHAMPION_BRONZE";
	public const string achievementOnFireBronze = "ACHIEVEMENT_ID_ON_FIRE_BRONZE";
	public const string achievementCoffeeBreakBronze = "ACHIEVEMENT_ID_COFFEE_BREAK_BRONZE";
	public const string achievementUndeathBronze = "ACHIEVEMENT_ID_UNDEATH_BRONZE";
	public const string achievementRichieRichBronze = "ACHIEVEMENT_ID_RICHIE_RICH_BRONZE";
	public const string achievementRacerBronze = "ACHIEVEMENT_ID_RACER_BRONZE";
	
	public const string achievementNoBrakeSilver = "ACHIEVEMENT_ID_NO_BRAKE_SILVER";
	public const string achievementAroundTheWorldSilver = "ACHIEVEMENT_ID_AROUND_THE_WORLD_SILVER";
	public const string achievementTheChampionSilver = "ACHIEVEMENT_ID_THE_CHAMPION_SILVER";
	public const string achievementOnFireSilver = "ACHIEVEMENT_ID_ON_FIRE_SILVER";
	public const string achievementCoffeeBreakSilver = "ACHIEVEMENT_ID_COFFEE_BREAK_SILVER";
	public const string achievementUndeathSilver = "ACHIEVEMENT_ID_UNDEATH_SILVER";
	public const string achievementRichieRichSilver = "ACHIEVEMENT_ID_RICHIE_RICH_SILVER";
	public const string achievementRacerSilver = "ACHIEVEMENT_ID_RACER_SILVER";

	public const string achievementNoBrakeGold = "ACHIEVEMENT_ID_NO_BRAKE_GOLD";
	public const string achievementAroundTheWorldGold = "ACHIEVEMENT_ID_AROUND_THE_WORLD_GOLD";
	public const string achievementTheChampionGold = "ACHIEVEMENT_ID_THE_CHAMPION_GOLD";
	public const string achievementOnFireGold = "ACHIEVEMENT_ID_ON_FIRE_GOLD";
	public const string achievementCoffeeBreakGold = "ACHIEVEMENT_ID_COFFEE_BREAK_GOLD";
	public const string achievementUndeathGold = "ACHIEVEMENT_ID_UNDEATH_GOLD";
	public const string achievementRichieRichGold = "ACHIEVEMENT_ID_RICHIE_RICH_GOLD";
	public const string achievementRacerGold = "ACHIEVEMENT_ID_RACER_GOLD";

	public const string leaderboardOneWay = "LEADERBOARD_ID_ONE_WAY";
	public const string leaderboardTwoWay = "LEADERBOARD_ID_TWO_WAY";
	public const string leaderboardTimeAttack = "LEADERBOARD_ID_TIME_ATTACK";
	public const string leaderboardMaxDistance = "LEADERBOARD_ID_MAX_DISTANCE";

	public const string eventCoinsCollected = "EVENT_ID_COINS_COLLECTED";
	public const string eventMadeNearMisses = "EVENT_ID_MADE_NEAR_MISSES";
	public const string eventDrivedKilometers = "EVENT_ID_DRIVED_KILOMETERS";
	public const string eventDrivedHighSpeed = "EVENT_ID_DRIVED_HIGH_SPEED";
	public const string eventPurchasedRim = "EVENT_ID_PURCHASED_RIM";
	public const string eventPurchasedCar = "EVENT_ID_PURCHASED_CAR";
	public const string eventPurchasedColor = "EVENT_ID_PURCHASED_COLOR";
	public const string eventPurchasedVinyl = "EVENT_ID_PURCHASED_VINYL";
	public const string eventWonGame = "EVENT_ID_WON_GAME";

	/// <summary>
	/// Thresholds per tier: for every one of the eight achievements the bronze value is below
	/// silver and silver is below gold. For example, AroundTheWorld needs 5000, then 15000, then
	/// 20000 metres. The duration thresholds are floats and the others are ints.
	/// </summary>
	public const float achievementNoBrakeBronzeDuration = 20f;
	public const int achievementAroundTheWorldBronzeMetres = 5000;
	public const int achievementTheChampionBronzeScore = 10000;
	public const int achievementOnFireBronzeCount = 10;
	public const float achievementCoffeeBreakBronzeDuration = 80f;
	public const int achievementUndeathBronzeCount = 30;
	public const int achievementRichieRichBronzeCount = 3;
	public const int achievementRacerBronzeCount = 3;

	public const float achievementNoBrakeSilverDuration = 50f;
	public const int achievementAroundTheWorldSilverMetres = 15000;
	public const int achievementTheChampionSilverScore = 50000;
	public const int achievementOnFireSilverCount = 30;
	public const float achievementCoffeeBreakSilverDuration = 120f;
	public const int achievementUndeathSilverCount = 50;
	public const int achievementRichieRichSilverCount = 5;
	public const int achievementRacerSilverCount = 10;

	public const float achievementNoBrakeGoldDuration = 90f;
	public const int achievementAroundTheWorldGoldMetres = 20000;
	public const int achievementTheChampionGoldScore = 100000;
	public const int achievementOnFireGoldCount = 50;
	public const float achievementCoffeeBreakGoldDuration = 150f;
	public const int achievementUndeathGoldCount = 80;
	public const int achievementRichieRichGoldCount = 8;
	public const int achievementRacerGoldCount = 30;
	
	/// <summary>
	/// marketURL uses the Android market scheme, which the store app opens directly, while
	/// googlePlusURL is a web address for the same app id.
	/// </summary>
	public const string facebookPage = "examplegamepage";
	public const string facebookPageID = "FACEBOOK_PAGE_ID";
	public const string twitterHandle = "examplestudio";
	public const string googlePlusURL = "https://market.android.com/details?id=com.example.racinggame";
	public const string marketURL = "market://details?id=com.example.racinggame";
	
	/// <summary>
	/// Notification intervals in seconds, written as products so the day counts stay readable.
	/// 24*60*60 is 86,400 (one day), then 604,800 for seven days, 2,592,000 for thirty days and
	/// 172,800 for two days. All of these fit well within an int.
	/// </summary>
	public const int pushIDInterval1 = 24 * 60 * 60;
	public const int pushIDInterval2 = 7 * 24 * 60 * 60;
	public const int pushIDInterval3 = 30 * 24 * 60 * 60;
	public const int pushIDInterval5 = 2 * 24 * 60 * 60;
	
	/// <summary>
	/// Ceilings for five car stats, stored as floats. Their scales differ widely: nitro tops out at
	/// 8, while handling and braking reach 250.
	/// </summary>
	public const float topMaxSpeed = 260;
	public const float topAcceleration = 100;
	public const float topHandling = 250;
	public const float topBraking = 250;
	public const float topNitro = 8;
	
	public const int guaranteedCar = 2;

	/// <summary>
	/// Two distinct integer codes. Any comparison against them depends on 1 and 2 staying
	/// different.
	/// </summary>
	public const int ApplicationControllerDimensionControl = 1;
	public const int ApplicationControllerDimensionCamera = 2;

	public const string facebookAppLinkURL = "https://fb.me/FACEBOOK_APP_LINK_ID";
	
	/// <summary>
	/// In urlLocalizationFile and urlBundleSceneFile, {version} and {file} are literal characters
	/// because const strings are not interpolated, so the code that uses them must replace each
	/// token before making a request. urlMediation already carries a query string, so any further
	/// parameters have to be appended with &amp; rather than ?.
	/// </summary>
	public const string urlLocalizationFacebookPreviewImage = "http://game-server.example/static/img/fbpreview.jpg";
	public const string urlLocalizationFile = "http://game-server.example/static/localization/{version}.csv";
	public const string urlBundleSceneFile = "http://game-server.example/bundle/scene/{file}.unity3D";
	public const string urlMultiplayerSaveGame = "http://game-server.example/cmd/savegame2";
	public const string urlMultiplayerFindGame = "http://game-server.example/cmd/findgame2";
	public const string urlSync = "http://game-server.example/cmd/sync";
	public const string urlGetBatch = "http://game-server.example/cmd/getbatch";
	public const string urlCheckBatch = "http://game-server.example/cmd/checkbatch";
	public const string urlSyncContacts = "http://game-server.example/cmd/pb";
	public const string urlVerifyPurchase = "http://game-server.example/cmd/verifypurchase";
	public const string urlIntelligentRedirect = "http://redirect.example";
	public const string urlMediation = "http://game-server.example/cmd/mediation?row=1";
}
