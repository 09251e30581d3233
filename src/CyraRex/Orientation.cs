namespace CyraRex
{
	/// <summary>
	/// Screen rotations as the device reports them; 0 is the natural orientation.
	/// </summary>
	public enum Orientation
	{
		Rotation90 = 1,
		Rotation180 = 2,
		Rotation270 = 3
	}
}
