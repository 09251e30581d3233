using UnityEngine;

/// <summary>
/// The glow around the car's stop lights in a race, lit while the stop lights are fully on.
/// </summary>
public class GameFlareController : MonoBehaviour
{
	public Renderer[] flares;

	public void prepare()
	{
		toggle(false);
	}

	public void toggle(bool isOn)
	{
		foreach (Renderer flare in flares)
		{
			flare.enabled = isOn;
		}
	}
}
