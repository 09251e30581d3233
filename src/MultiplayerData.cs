/*
 * Holds two received byte buffers and reads them sequentially as fixed-size records, each with its
 * own cursor. Game records are 11-byte chunks handed to IngameData.Deserialize. Opponent position
 * records are 20 bytes holding five floats. The Has properties tell callers whether another read
 * can start, and ResetIndexes rewinds both cursors so the data can be replayed.
 */
using System;
using UnityEngine;

[Serializable]
// Main class for storing data
public class MultiplayerData
{
    public byte[] OpponentPositions;
    public byte[] IngameData;
    private int OpponentPositionsIndex;
    private int IngameDataIndex;
    /// <summary>
    /// Keeps the given arrays as they are and starts both cursors at the beginning.
    /// </summary>
    public MultiplayerData(byte[] opponentPositions, byte[] ingameData)
    {
        OpponentPositions = opponentPositions;
        this.IngameData = ingameData;
        OpponentPositionsIndex = 0;
        IngameDataIndex = 0;
    }
    public IngameData GetNextIngameData()
    {
        byte[] temp = new byte[11]; // 11 is the length of the byte[] for IngameData 
                                    //no real meaning to it, exept the sum of the bytes lengths
        Array.Copy(IngameData, IngameDataIndex, temp, 0, 11);
        // Advancing by the record size lines the cursor up with the next record.
        IngameDataIndex += 11;
        return global::IngameData.Deserialize(temp);
    }
    public CarPositionData GetNextOppponentPosition()
    {
        CarPositionData toReturn = new CarPositionData();
        // Record layout: Time, PosX, PosZ, RotationX and Score at byte offsets 0, 4, 8, 12 and 16,
        // decoded in the machine's byte order.
        toReturn.Time = BitConverter.ToSingle(OpponentPositions, OpponentPositionsIndex);
        toReturn.PosX = BitConverter.ToSingle(OpponentPositions, OpponentPositionsIndex + 4);
        toReturn.PosZ = BitConverter.ToSingle(OpponentPositions, OpponentPositionsIndex + 8);
        toReturn.RotationX = BitConverter.ToSingle(OpponentPositions, OpponentPositionsIndex + 12);
        toReturn.Score = BitConverter.ToSingle(OpponentPositions, OpponentPositionsIndex + 16);
        Debug.LogError("Time: " + toReturn.Time);
        Debug.LogError("PosX: " + toReturn.PosX);
        Debug.LogError("PosZ: " + toReturn.PosZ);
        Debug.LogError("Score: " + toReturn.Score);
        OpponentPositionsIndex += 20;
        return toReturn;
    }
    public void ResetIndexes()
    {
        OpponentPositionsIndex = 0;
        IngameDataIndex = 0;
    }
    public bool HasIngameDataLeft
    {
        get
        {
            // A null game-data buffer counts as having nothing left.
            return (IngameData != null && IngameDataIndex < IngameData.Length);
        }
    }
    public bool HasPositionDataLeft
    {
        get
        {
            // Only checks that a record starts before the end of the buffer.
            return OpponentPositionsIndex < OpponentPositions.Length;
        }
    }
}
