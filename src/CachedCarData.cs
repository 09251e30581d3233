/// <summary>
/// The upgraded values of a car, copied once so the game loop does not look them up every frame.
/// </summary>
public class CachedCarData
{
	public float upgradedAcceleration;
	public float upgradedBraking;
	public float upgradedMaxSpeed;
	public float enginePitchModifier;

	public CachedCarData(CarData carData)
	{
		upgradedAcceleration = carData.upgradedAcceleration;
		upgradedBraking = carData.upgradedBraking;
		upgradedMaxSpeed = carData.upgradedMaxSpeed;
		enginePitchModifier = carData.enginePitchModifier;
	}
}
