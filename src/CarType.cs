/// <summary>
/// Two car kinds; PLAYER comes first, so it is the default value.
/// </summary>
public enum CarType
{
	PLAYER,
	OPPONENT
}
