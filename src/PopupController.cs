using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// A message box with a title, a message and buttons; each button runs its callback, if any, and
/// closes the box.
/// </summary>
public class PopupController : MonoBehaviour
{
	// Access to singleton instance.
	// ==========================================================================================
	private static PopupController _instance;
	public static PopupController instance
	{
		get {
			if (_instance == null)
				_instance = FindObjectOfType<PopupController>();
			return _instance;
		}
	}

	public GameObject container;
	public Text titleLabel;
	public Text messageLabel;
	public Transform buttonsContainer;
	/// <summary>
	/// An inactive button that each added button is copied from.
	/// </summary>
	public Button buttonTemplate;
	/// <summary>
	/// Button colours in PopupButtonColor order.
	/// </summary>
	public Color[] buttonColors;

	public static void display(string title, string message)
	{
		PopupController popup = instance;
		for (int i = popup.buttonsContainer.childCount - 1; i >= 0; i--)
		{
			Destroy(popup.buttonsContainer.GetChild(i).gameObject);
		}
		popup.titleLabel.text = title;
		popup.messageLabel.text = message;
		popup.container.SetActive(true);
	}

	public static void addButton(string text, UnityAction callback, PopupButtonColor color)
	{
		PopupController popup = instance;
		Button button = Instantiate(popup.buttonTemplate);
		button.transform.SetParent(popup.buttonsContainer, false);
		button.gameObject.SetActive(true);
		button.GetComponentInChildren<Text>().text = text;
		button.GetComponent<Image>().color = popup.buttonColors[(int)color];
		button.onClick.AddListener(delegate
		{
			// Closed first, so a callback may open the next popup.
			popup.hide();
			if (callback != null)
				callback();
		});
	}

	public void hide()
	{
		container.SetActive(false);
	}
}
