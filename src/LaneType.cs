/// <summary>
/// Road layout for a race; only the two-way button picks TWOLANES.
/// </summary>
public enum LaneType
{
	ONEWAY,
	TWOLANES
}
