/// <summary>
/// Race phases: STARTING counts down to INGAME, PAUSED skips updates, ENDED finishes.
/// </summary>
public enum GameStatus
{
	STARTING,
	INGAME,
	PAUSED,
	ENDED
}
