/// <summary>
/// Current menu screen; displayActiveScreen shows the garage for anything but LEVELSELECT.
/// </summary>
public enum MenuState
{
	GARAGE,
	LEVELSELECT,
	INGAME
}
