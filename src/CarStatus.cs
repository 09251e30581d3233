/// <summary>
/// Four car states; NORMAL comes first, so it is the default value.
/// </summary>
public enum CarStatus
{
	NORMAL,
	SMALL_HIT,
	CRASHED,
	BLINKING
}
