using System;

/// <summary>
/// One event of a recorded race: a traffic car crashed (Index is its multiplayer index, Value its
/// offset at the time) or a near pass (Value is the new score multiplier). Packed into 11 bytes:
/// time (4), kind (1), index (2), value (4), in machine byte order like the position records.
/// </summary>
public class IngameData
{
	public enum Kind : byte
	{
		CRASH,
		NEAR_PASS
	}

	public float Time;
	public Kind Type;
	public short Index;
	public int Value;

	public byte[] Serialize()
	{
		byte[] data = new byte[11];
		BitConverter.GetBytes(Time).CopyTo(data, 0);
		data[4] = (byte)Type;
		BitConverter.GetBytes(Index).CopyTo(data, 5);
		BitConverter.GetBytes(Value).CopyTo(data, 7);
		return data;
	}

	public static IngameData Deserialize(byte[] data)
	{
		return new IngameData
		{
			Time = BitConverter.ToSingle(data, 0),
			Type = (Kind)data[4],
			Index = BitConverter.ToInt16(data, 5),
			Value = BitConverter.ToInt32(data, 7)
		};
	}
}
