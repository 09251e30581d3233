using UnityEngine;

/// <summary>
/// The main menu scene: which screen is up, and the camera the menus are seen through.
/// </summary>
public class MenuController : MonoBehaviour
{
	// Access to singleton instance.
	// ==========================================================================================
	private static MenuController _instance;
	public static MenuController instance
	{
		get {
			if (_instance == null)
				_instance = FindObjectOfType<MenuController>();
			return _instance;
		}
	}

	public static MenuState menuState;

	public Camera menuCamera;

	void Start()
	{
		MenuSoundController.startMenuMusic();
		GarageController.instance.display();

		// Set by the race's ending screen when the player asked for more coins.
		if (ApplicationController.shouldForwardToStore)
		{
			ApplicationController.shouldForwardToStore = false;
			StoreController.instance.display();
		}
	}

	/// <summary>
	/// Shows the screen that menuState names again, after an overlay closed.
	/// </summary>
	public void displayActiveScreen()
	{
		if (menuState == MenuState.LEVELSELECT)
			LevelMenuController.instance.display();
		else
			GarageController.instance.display();
	}

	public void displaySelectedCarModelInGarage(string carModel)
	{
		DataController.instance.lastSelectedCarModel = carModel;
		GarageController.instance.display();
	}
}
