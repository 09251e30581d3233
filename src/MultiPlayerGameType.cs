using System;

/// <summary>
/// A multiplayer room: the stake each player puts in, and the target, a distance when it is
/// positive, else a score.
/// </summary>
[Serializable]
public class MultiPlayerGameType
{
	public string Name;
	public int Bet;
	public int TargetDistance;
	public int TargetPoint;
}
