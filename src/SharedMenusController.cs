using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What the menu screens share: the backgrounds, the sign-in button and the coin balance, which
/// counts up or down to a new balance.
/// </summary>
public class SharedMenusController : MonoBehaviour
{
	// Access to singleton instance.
	// ==========================================================================================
	private static SharedMenusController _instance;
	public static SharedMenusController instance
	{
		get {
			if (_instance == null)
				_instance = FindObjectOfType<SharedMenusController>();
			return _instance;
		}
	}

	public const float defaultCoinChangeAnimationDuration = 1f;

	/// <summary>
	/// How long the next change of the coin label takes; back to the default after it.
	/// </summary>
	public static float coinChangeAnimationDuration = defaultCoinChangeAnimationDuration;

	public GameObject centerBG;
	public GameObject miniGameBG;
	public GameObject signInButton;
	public Text coinLabel;

	private int shownCoins;
	private int fromCoins;
	private int toCoins;
	private float changeStartTime;
	private float changeDuration;

	/// <summary>
	/// Whether the screen on show offers signing in; the button shows only while signed out.
	/// </summary>
	public bool signInActive
	{
		get { return signInButton.activeSelf; }
		set { signInButton.SetActive(value && !CyraRex.PGS.IsSignedIn); }
	}

	public void displayCenterBG()
	{
		centerBG.SetActive(true);
	}

	public void hideCenterBG()
	{
		centerBG.SetActive(false);
	}

	public void displayMiniGameBG()
	{
		miniGameBG.SetActive(true);
	}

	public void hideMiniGameBG()
	{
		miniGameBG.SetActive(false);
	}

	void Start()
	{
		shownCoins = toCoins = DataController.instance.coins;
		coinLabel.text = shownCoins.ToString("N0");
	}

	void Update()
	{
		int coins = DataController.instance.coins;
		if (coins != toCoins)
		{
			fromCoins = shownCoins;
			toCoins = coins;
			changeStartTime = Time.time;
			changeDuration = coinChangeAnimationDuration;
			coinChangeAnimationDuration = defaultCoinChangeAnimationDuration;
		}
		if (shownCoins != toCoins)
		{
			shownCoins = Mathf.RoundToInt(Mathf.Lerp(fromCoins, toCoins, (Time.time - changeStartTime) / changeDuration));
			coinLabel.text = shownCoins.ToString("N0");
		}
	}
}
