/*
 * Studio tool that loads each tire model named in cars from Resources/Tires/<name>/model and
 * places it under the scene object "carPos". Space saves an icon.png into that same folder, and
 * Right Arrow moves on to the next name.
 */
using UnityEngine;

public class TireStudio : MonoBehaviour
{
	public string[] cars;
	public int current;

	private GameObject carGO;

	private bool takeScreen;

	/// <summary>
	/// Takes the deferred capture after the camera has rendered, when takeScreen is set.
	/// </summary>
	void OnPostRender()
	{
		if (takeScreen)
		{
			takeScreen = false;
			takeScreenShot();
		}
	}

	/// <summary>
	/// Destroys the previous model before loading the next one, so only one model is ever in the
	/// scene.
	/// </summary>
	private void show()
	{
		if (carGO != null)
			Destroy(carGO);

		carGO = Instantiate(Resources.Load("Tires/" + cars[current] + "/model") as GameObject);
		carGO.transform.parent = GameObject.Find("carPos").transform;
		carGO.transform.localPosition = Vector3.zero;
		carGO.transform.localEulerAngles = Vector3.zero;
	}

	void Start()
	{
		show();
	}

	void takeScreenShot()
	{
		// Renders at twice the screen size with 8x anti-aliasing to get a sharper icon.
		RenderTexture rt = new RenderTexture(Screen.width * 2, Screen.height * 2, 32);
		rt.antiAliasing = 8;

		RenderTexture.active = rt;
		Camera.main.targetTexture = rt;
		Camera.main.Render();

		Texture2D screenImage = new Texture2D(Screen.width * 2, Screen.height * 2, TextureFormat.ARGB32, false);
		// ReadPixels copies from RenderTexture.active, which is why rt is made active first.
		screenImage.ReadPixels(new Rect(0, 0, Screen.width * 2, Screen.height * 2), 0, 0, false);

		// Resets the active texture and the camera target so the camera renders to the screen
		// again.
		RenderTexture.active = null;
		Camera.main.targetTexture = null;
		Destroy(rt);

		byte[] bytes = screenImage.EncodeToPNG();
		Destroy(screenImage);
		System.IO.File.WriteAllBytes("Assets/Resources/Tires/" + cars[current] + "/icon.png", bytes);
	}

	void Update()
	{
		if (Input.GetKeyUp(KeyCode.Space))
			takeScreenShot();

		if (Input.GetKeyUp(KeyCode.RightArrow))
		{
			// Wraps back to the first entry after the last one; for example, with 3 cars it goes 2
			// → 0.
			current = (current + 1) % cars.Length;
			show();
		}
	}
}
