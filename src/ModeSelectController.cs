using UnityEngine;
using System.Collections;
using I2.Loc;

/// <summary>
/// The mode screen after a level is chosen: one way, two way, free ride, or a multiplayer room.
/// Each starts the selected level.
/// </summary>
public class ModeSelectController : MonoBehaviour
{
	// Access to singleton instance.
	// ==========================================================================================
	private static ModeSelectController _instance;
	public static ModeSelectController instance
	{
		get {
			if (_instance == null)
				_instance = FindObjectOfType<ModeSelectController>();
			return _instance;
		}
	}

	public GameObject container;

	public void display()
	{
		container.SetActive(true);
		SharedMenusController.instance.displayCenterBG();
		CyraRex.Analytics.LogScreen("Mode Selection");
	}

	public void hide()
	{
		container.SetActive(false);
		SharedMenusController.instance.hideCenterBG();
	}

	public void buttonBackClicked()
	{
		MenuSoundController.instance.playFromPool(AudioType.UI_CLICK);
		hide();
		LevelMenuController.instance.display();
	}

	public void buttonOneWayClicked()
	{
		startLevel(GameType.SINGLEPLAYER, LaneType.ONEWAY);
	}

	public void buttonTwoWayClicked()
	{
		startLevel(GameType.SINGLEPLAYER, LaneType.TWOLANES);
	}

	public void buttonFreeRideClicked()
	{
		startLevel(GameType.FREE_RIDE, LaneType.ONEWAY);
	}

	/// <summary>
	/// Races against a recorded run in the room at roomIndex of the synced rooms.
	/// </summary>
	public void buttonMultiplayerClicked(int roomIndex)
	{
		MultiplayerConnection.SelectedRoomType = ApplicationController.instance.syncedData.gameTypes[roomIndex];
		StartCoroutine(findGameAndStart());
	}

	IEnumerator findGameAndStart()
	{
		LoadingController.display();
		yield return StartCoroutine(MultiplayerConnection.Instance.FindGame());

		if (MultiplayerConnection.GameData == null)
		{
			LoadingController.hide();
			PopupController.display(ScriptLocalization.error, string.Empty);
			PopupController.addButton(ScriptLocalization.ok, null, PopupButtonColor.GRAY);
			yield break;
		}

		MultiplayerConnection.isInGame = true;
		startLevel(GameType.MULTIPLAYER, LaneType.ONEWAY);
	}

	void startLevel(GameType gameType, LaneType laneType)
	{
		MenuSoundController.instance.playFromPool(AudioType.UI_CLICK);
		ApplicationController.gameType = gameType;
		ApplicationController.laneType = laneType;
		LoadingController.display();
		Application.LoadLevel(ApplicationController.selectedLevel);
	}
}
