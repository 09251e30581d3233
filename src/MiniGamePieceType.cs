/// <summary>
/// Daily wheel prize kinds; a won CAR or TIRE adds a view button.
/// </summary>
public enum MiniGamePieceType
{
	COIN,
	TICKET,
	CAR,
	TIRE
}
