using UnityEngine;

/// <summary>
/// The garage screen: shows the selected car as the player dressed it, lets the player look
/// through the cars, and leads on to the level selection.
/// </summary>
public class GarageController : MonoBehaviour
{
	// Access to singleton instance.
	// ==========================================================================================
	private static GarageController _instance;
	public static GarageController instance
	{
		get {
			if (_instance == null)
				_instance = FindObjectOfType<GarageController>();
			return _instance;
		}
	}

	public delegate void carChangedHandler(string carModel);
	public static event carChangedHandler carChanged;

	public delegate void bottomMenuExpandedHandler(bool isExpanded);
	public static event bottomMenuExpandedHandler bottomMenuExpanded;

	/// <summary>
	/// True while the car list is being dragged, so the camera ignores the touch.
	/// </summary>
	public static bool isScrollerDragging;

	public GameObject container;
	public Transform carPosition;

	/// <summary>
	/// The car on show; it becomes the selected car only when the player owns it.
	/// </summary>
	public string shownCarModel;

	private GameObject carGO;
	private bool isBottomMenuExpanded;

	public void display()
	{
		MenuController.menuState = MenuState.GARAGE;
		container.SetActive(true);
		GarageCameraController.instance.setCameraType(CameraType.GARAGE);
		showCar(DataController.instance.lastSelectedCarModel);
	}

	public void hide()
	{
		container.SetActive(false);
	}

	void showCar(string carModel)
	{
		shownCarModel = carModel;
		if (carGO != null)
			Destroy(carGO);

		carGO = Instantiate(Resources.Load("Cars/" + carModel) as GameObject);
		carGO.transform.SetParent(carPosition, false);

		CarController carController = carGO.GetComponent<CarController>();
		CarData carData = carController.carData;
		carController.setColor(carData.lastSelectedColor);
		carController.setDecal(carData.lastSelectedDecal);
		carController.setTires(carData.lastSelectedTire);
		carController.setPlate(carController.plate);

		if (carChanged != null)
			carChanged(carModel);
	}

	void showCarAt(int step)
	{
		CarData current = ApplicationController.getCarWithModel(shownCarModel);
		int count = ApplicationController.instance.cars.Count;
		CarData next = ApplicationController.instance.cars[(current.index + step + count) % count];
		if (next.isPurchased)
			DataController.instance.lastSelectedCarModel = next.model;
		showCar(next.model);
	}

	public void buttonNextCarClicked()
	{
		MenuSoundController.instance.playFromPool(AudioType.UI_CLICK);
		showCarAt(1);
	}

	public void buttonPreviousCarClicked()
	{
		MenuSoundController.instance.playFromPool(AudioType.UI_CLICK);
		showCarAt(-1);
	}

	public void buttonBottomMenuClicked()
	{
		MenuSoundController.instance.playFromPool(AudioType.UI_CLICK);
		isBottomMenuExpanded = !isBottomMenuExpanded;
		if (bottomMenuExpanded != null)
			bottomMenuExpanded(isBottomMenuExpanded);
	}

	public void scrollerBeginDrag()
	{
		isScrollerDragging = true;
	}

	public void scrollerEndDrag()
	{
		isScrollerDragging = false;
	}

	public void buttonPlayClicked()
	{
		MenuSoundController.instance.playFromPool(AudioType.UI_CLICK);
		hide();
		GarageCameraController.instance.setCameraType(CameraType.PLAYNOW);
		LevelMenuController.instance.display();
	}
}
