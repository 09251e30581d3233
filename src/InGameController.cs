using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The race's overlay: broken glass after a crash, the notifications, the extra time sign, and
/// pause.
/// </summary>
public class InGameController : MonoBehaviour
{
	// Access to singleton instance.
	// ==========================================================================================
	private static InGameController _instance;
	public static InGameController instance
	{
		get {
			if (_instance == null)
				_instance = FindObjectOfType<InGameController>();
			return _instance;
		}
	}

	public GameObject brokenGlassLeft;
	public GameObject brokenGlassRight;
	public float brokenGlassDuration = 1f;

	/// <summary>
	/// Inactive widgets waiting to be shown; shown ones stack upward from notificationsContainer.
	/// </summary>
	public List<NotificationWidget> notificationPool;
	public RectTransform notificationsContainer;
	public float notificationSpacing = 60f;
	public float notificationSideOffset = 150f;

	public GameObject extraTimeSign;
	public GameObject pauseContainer;
	public Text countdownLabel;

	private List<NotificationWidget> activeNotifications = new List<NotificationWidget>();
	private GameStatus statusBeforePause;

	public void displayBrokenGlass(bool isLeft)
	{
		StartCoroutine(brokenGlassAnimation(isLeft ? brokenGlassLeft : brokenGlassRight));
	}

	IEnumerator brokenGlassAnimation(GameObject brokenGlass)
	{
		brokenGlass.SetActive(true);
		yield return new WaitForSeconds(brokenGlassDuration);
		brokenGlass.SetActive(false);
	}

	/// <summary>
	/// Shows a notification; side -1 puts it to the left, 1 to the right, 0 in the middle. An
	/// OPPOSITE_DIRECTION notice already on screen is refreshed instead of shown twice.
	/// </summary>
	public void displayNotification(NotificationType type, string text, float side)
	{
		NotificationWidget widget = null;
		if (type == NotificationType.OPPOSITE_DIRECTION)
			widget = activeNotifications.Find(w => w.notificationType == type);
		if (widget == null)
		{
			if (notificationPool.Count == 0)
				notificationPool.Add(Instantiate(activeNotifications[0]));
			widget = notificationPool[0];
			notificationPool.RemoveAt(0);
			activeNotifications.Add(widget);
			widget.gameObject.SetActive(true);
			RectTransform rect = widget.GetComponent<RectTransform>();
			rect.SetParent(notificationsContainer, false);
			rect.anchoredPosition = new Vector2(side * notificationSideOffset, (activeNotifications.Count - 1) * notificationSpacing);
		}
		widget.Prepare(type, text);
	}

	public void disableNotification(NotificationWidget widget)
	{
		widget.gameObject.SetActive(false);
		activeNotifications.Remove(widget);
		notificationPool.Add(widget);
	}

	public void displayExtraTimeSign(bool isOn)
	{
		extraTimeSign.SetActive(isOn);
	}

	public void buttonPauseClicked()
	{
		if (GameController.gameStatus == GameStatus.PAUSED)
			return;
		statusBeforePause = GameController.gameStatus;
		GameController.gameStatus = GameStatus.PAUSED;
		Time.timeScale = 0f;
		pauseContainer.SetActive(true);
	}

	public void buttonResumeClicked()
	{
		GameController.gameStatus = statusBeforePause;
		Time.timeScale = 1f;
		pauseContainer.SetActive(false);
	}
}
