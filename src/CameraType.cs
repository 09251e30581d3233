/// <summary>
/// Five camera kinds, numbered zero to four in declaration order.
/// </summary>
public enum CameraType
{
	GARAGE,
	PLAYNOW,
	TIRE,
	PICKER,
	PLATE
}
