using System;
using UnityEngine;

/// <summary>
/// A prize on the daily wheel: what it gives, how much, and how many lots it has in the draw.
/// </summary>
[Serializable]
public class MiniGamePieceData
{
	public MiniGamePieceType type;
	public int amount;
	public int realCount;
	public float waitDuration;
	public GameObject particleGO;
}
