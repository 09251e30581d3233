/// <summary>
/// Two in-race notification kinds, NEAR_PASS and OPPOSITE_DIRECTION, with the values 0 and 1.
/// </summary>
public enum NotificationType
{
	NEAR_PASS,
	OPPOSITE_DIRECTION
}
