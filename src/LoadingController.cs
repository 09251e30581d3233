/*
 * Shows and hides a loading overlay through static calls that toggle the container of the scene's
 * LoadingController. That controller is found lazily with FindObjectOfType and cached.
 */
using UnityEngine;

public class LoadingController : MonoBehaviour
{
	// Access to singleton instance.
	// ==========================================================================================
	private static LoadingController _instance;
	public static LoadingController instance
	{
		get {
			if (_instance == null)
				_instance = FindObjectOfType<LoadingController>();
			return _instance;
		}
	}

	// Ui elements.
	// ==========================================================================================
	public GameObject container;



    public static void display()
    {
        instance.container.SetActive(true);
    }

    public static void hide()
    {
        instance.container.SetActive(false);
    }
}
