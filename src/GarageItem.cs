using System;

/// <summary>
/// Something a car can wear in the garage: a colour, a decal or tires.
/// </summary>
[Serializable]
public abstract class GarageItem
{
	/// <summary>
	/// Position in the car's list of this kind, set when the catalogue is loaded.
	/// </summary>
	[NonSerialized] public int index;

	public abstract string type { get; }
}
