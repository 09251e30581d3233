using UnityEngine;

/// <summary>
/// Holds the licence plate text of the car being shown.
/// </summary>
public class PlateRenderer : MonoBehaviour
{
	// Access to singleton instance.
	// ==========================================================================================
	private static PlateRenderer _instance;
	public static PlateRenderer instance
	{
		get {
			if (_instance == null)
				_instance = FindObjectOfType<PlateRenderer>();
			return _instance;
		}
	}

	public string text;

	public void changeText(string newText)
	{
		text = newText;
	}
}
