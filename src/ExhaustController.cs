using UnityEngine;

/// <summary>
/// The flame at one exhaust pipe, burning while nitro is on.
/// </summary>
public class ExhaustController : MonoBehaviour
{
	public ParticleSystem flame;

	public void TurnOn()
	{
		flame.Play();
	}

	public void TurnOff()
	{
		flame.Stop();
	}
}
