using UnityEngine;

/// <summary>
/// Follows the player's car in a race with the current camera settings, and shakes on hits.
/// </summary>
public class CameraController : MonoBehaviour
{
	// Access to singleton instance.
	// ==========================================================================================
	private static CameraController _instance;
	public static CameraController instance
	{
		get {
			if (_instance == null)
				_instance = FindObjectOfType<CameraController>();
			return _instance;
		}
	}

	public CameraSettings[] cameraSettings;
	public int currentCameraIndex;

	/// <summary>
	/// Shake size per unit of speed, and how long a shake lasts.
	/// </summary>
	public float shakeFactor = 0.004f;
	public float shakeDuration = 0.3f;

	private float shakeAmount;
	private float shakeEndTime;
	private Camera cameraComponent;

	public CameraSettings currentCameraSettings
	{
		get { return cameraSettings[currentCameraIndex]; }
	}

	/// <summary>
	/// Ground z of the camera; road behind it is out of view.
	/// </summary>
	public float cameraNearLimit
	{
		get { return transform.position.z; }
	}

	/// <summary>
	/// Shakes the camera for a moment, harder the faster the car was going.
	/// </summary>
	public void shakeCamera(float speed)
	{
		shakeAmount = Mathf.Abs(speed) * shakeFactor;
		shakeEndTime = Time.time + shakeDuration;
	}

	void Start()
	{
		cameraComponent = GetComponent<Camera>();
	}

	void LateUpdate()
	{
		CarController carController = GameController.carController;
		CameraSettings settings = currentCameraSettings;
		carController.zRotationCameraMultiplier = settings.carRotationMultiplier;
		cameraComponent.fieldOfView = settings.fov;

		Vector3 carPosition = carController.getPosition();
		Vector3 position = new Vector3(settings.fixedX ? 0f : carPosition.x, settings.height, carPosition.z + settings.offsetZ);
		if (Time.time < shakeEndTime)
		{
			// The shake fades out linearly over its duration.
			float left = (shakeEndTime - Time.time) / shakeDuration;
			position += new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0f) * shakeAmount * left;
		}
		transform.position = position;
		transform.eulerAngles = new Vector3(settings.angle, 0f, 0f);
	}
}
