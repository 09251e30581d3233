/*
 * Shows one car prefab at a time and saves high-resolution PNG shots of it. Right arrow steps
 * through the names in cars, and Space captures the current view. show swaps in the new instance,
 * applies a default look, hides both shadows and places it at the "carPos" object.
 */
using UnityEngine;
using System.IO;

public class Studio : MonoBehaviour {

	public string[] cars;
	public int current;
	private GameObject carGO;
	private bool takeScreen = false;

	private void LateUpdate () {
		if(Input.GetKeyUp(KeyCode.Space))
		{
			takeScreenShot();
		}
		if(Input.GetKeyUp(KeyCode.RightArrow))
		{
			// Wraps around the list: with 3 cars, index 2 becomes (2+1)%3 = 0.
			current = (current+1)%cars.Length;
			show();
		}
	}
	private void show(){
		if(carGO != null)
		{
			// Destroy is deferred to the end of the frame, so the old car is gone before the next
			// render.
			Destroy(carGO);
		}
		// Prefabs are loaded from Resources under "Cars/" plus the current name.
		carGO = Instantiate(Resources.Load("Cars/"+cars[current]) as GameObject);

		CarController controller = carGO.GetComponent<CarController>();
		CarDecal decal = new CarDecal{folder = "0"};
		CarTire tire = new CarTire{folder = cars[current]};

		// Default look: the first available colour, decal folder "0", and tires from the folder
		// named after the car.
		controller.setColor(controller.carData.availableColors[0]);
		controller.setDecal(decal);
		controller.setTires(tire);
		controller.setPlate(controller.plate);

		controller.shadowGameTransform.gameObject.SetActive(false);
		controller.shadowGarageTransform.gameObject.SetActive(false);


		carGO.transform.parent = GameObject.Find("carPos").transform;
		carGO.transform.localPosition = Vector3.zero;
		carGO.transform.localEulerAngles = Vector3.zero;
	}
	private void Start () {
		show ();
	}

	private void OnPostRender()
	{
		if (takeScreen)
		{
			takeScreen = false;
			takeScreenShot();
		}
	}

	private void takeScreenShot(){
		
		// The image is twice the screen size on each side, with a 32-bit depth buffer and 8x
		// antialiasing.
		RenderTexture mrt = new RenderTexture(Screen.width*2, Screen.height*2, 32, RenderTextureFormat.ARGB32);
		mrt.antiAliasing = 8;
		
		// Enable rendering into the render texture
		Camera.main.targetTexture = mrt;
		Camera.main.Render();
		// ReadPixels reads from RenderTexture.active, so this must be set first.
		RenderTexture.active = mrt;
		
		// here, i pass the mrt into a new texture2d
		Texture2D image = new Texture2D(Screen.width*2, Screen.height*2, TextureFormat.ARGB32, false);
		image.ReadPixels(new Rect(0, 0, Screen.width*2, Screen.height*2), 0, 0, false);
		image.Apply();
		
		RenderTexture.active = null;
		// Resetting the target lets the camera draw to the screen again.
		Camera.main.targetTexture = null;
		Destroy(mrt);

		byte[] bytes = image.EncodeToPNG();
		Destroy(image);
		// The file is named after the car, so a second shot of the same car overwrites the first.
		File.WriteAllBytes(cars[current] + ".png", bytes);
	}

}
