/// <summary>
/// Five collision sides; NONE comes first, so an unset value means none.
/// </summary>
public enum CollisionType
{
	NONE,
	FRONT,
	BACK,
	LEFT,
	RIGHT
}
