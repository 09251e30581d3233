using UnityEngine;

/// <summary>
/// Turns the player's keys into the driving input the car reads: gas, brake, nitro, and a
/// steering angle from -1 (left) to 1 (right) that eases toward the pressed side.
/// </summary>
public class InputController : MonoBehaviour
{
	public static bool isGasPressed;
	public static bool isBrakePressed;
	public static bool isNitroPressed;
	public static float steeringAngle;

	/// <summary>
	/// How fast the steering angle moves toward its target, in full turns per second.
	/// </summary>
	public float steeringSpeed = 4f;

	void OnEnable()
	{
		isGasPressed = false;
		isBrakePressed = false;
		isNitroPressed = false;
		steeringAngle = 0f;
	}

	void Update()
	{
		isGasPressed = Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.W);
		isBrakePressed = Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.S);
		isNitroPressed = Input.GetKey(KeyCode.Space);

		float target = 0f;
		if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A))
			target -= 1f;
		if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D))
			target += 1f;
		steeringAngle = Mathf.MoveTowards(steeringAngle, target, steeringSpeed * Time.deltaTime);
	}
}
