/*
 * Checks the standalone helpers with hand-made inputs: each listed ease against its endpoints and
 * one midpoint, array joining, edge equality and hashing, the byte layout of recorded race data,
 * and the achievement queue. No scene is loaded, and the recorded-data test builds its byte arrays
 * directly so the reader's order and record sizes are checked against known values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The game's own libraries: eases, array and edge helpers, recorded race data, achievements.
/// </summary>
public class LibraryTests
{
	[Fact]
	public void easesStartAtTheStartValueAndEndAtStartPlusChange()
	{
		var eases = new Func<float, float, float, float, float>[]
		{
			GoEaseBack.EaseIn, GoEaseBack.EaseOut, GoEaseBack.EaseInOut,
			GoEaseBounce.EaseIn, GoEaseBounce.EaseOut, GoEaseBounce.EaseInOut,
			GoEaseCircular.EaseIn, GoEaseCircular.EaseOut, GoEaseCircular.EaseInOut,
			GoEaseCubic.EaseIn, GoEaseCubic.EaseOut, GoEaseCubic.EaseInOut
		};
		foreach (var ease in eases)
		{
			// The arguments are time, start, change and duration, so at time 0 each ease must
			// return the start, 10, and at time 2, the full duration, it must return 10 + 5.
			Assert.Equal(10f, ease(0f, 10f, 5f, 2f), 3);
			Assert.Equal(15f, ease(2f, 10f, 5f, 2f), 3);
		}
		// Cubic ease-in at half the duration gives (1/2)³ = 0.125 of the change, 0.125 × 5 =
		// 0.625, plus the start 10 is 10.625.
		Assert.Equal(10.625f, GoEaseCubic.EaseIn(1f, 10f, 5f, 2f), 3);
	}

	[Fact]
	public void arraysCombineInOrderAndEdgesCompareByTriangleAndVertices()
	{
		int[] combined = MUtil_ArrayUtils<int>.combineArrays(new[] { 1, 2 }, new List<int> { 3, 4, 5 });
		Assert.Equal(new[] { 1, 2, 3, 4, 5 }, combined);

		// The vertices come back sorted, so (5, 2) gives v1 2 and v2 5; edges with swapped
		// vertices compare and hash equal, a different third argument makes them unequal, and
		// equal vertices throw.
		MUtil_Edge edge = new MUtil_Edge(5, 2, 7);
		Assert.Equal(2, edge.v1);
		Assert.Equal(5, edge.v2);
		Assert.Equal(edge, new MUtil_Edge(2, 5, 7));
		Assert.Equal(edge.GetHashCode(), new MUtil_Edge(2, 5, 7).GetHashCode());
		Assert.NotEqual(edge, new MUtil_Edge(2, 5, 8));
		Assert.Throws<Exception>(() => new MUtil_Edge(3, 3, 0));
	}

	[Fact]
	public void recordedPositionsAndEventsReadBackInOrder()
	{
		float[] samples = { 0.1f, -1.5f, 12f, 2f, 0f, 0.2f, -1.25f, 17.5f, 0f, 3.5f };
		byte[] positions = new byte[samples.Length * 4];
		// Ten floats form two records of five values (time, x, z, rotation, score); BlockCopy
		// copies their raw bytes, 40 in all.
		Buffer.BlockCopy(samples, 0, positions, 0, positions.Length);
		IngameData crash = new IngameData { Time = 1.5f, Type = IngameData.Kind.CRASH, Index = 3, Value = -2 };
		IngameData nearPass = new IngameData { Time = 2.25f, Type = IngameData.Kind.NEAR_PASS, Value = 2 };
		byte[] events = new byte[22];
		// Each event serializes to 11 bytes, so the two events fill the 22-byte buffer back to
		// back.
		Assert.Equal(11, crash.Serialize().Length);
		crash.Serialize().CopyTo(events, 0);
		nearPass.Serialize().CopyTo(events, 11);

		MultiplayerData data = new MultiplayerData(positions, events);
		CarPositionData first = data.GetNextOppponentPosition();
		Assert.True(data.HasPositionDataLeft);
		CarPositionData second = data.GetNextOppponentPosition();
		Assert.False(data.HasPositionDataLeft);
		Assert.Equal(new[] { 0.1f, -1.5f, 12f, 2f, 0f }, new[] { first.Time, first.PosX, first.PosZ, first.RotationX, first.Score });
		Assert.Equal(17.5f, second.PosZ);
		Assert.Equal(3.5f, second.Score);

		IngameData readCrash = data.GetNextIngameData();
		Assert.True(data.HasIngameDataLeft);
		IngameData readNearPass = data.GetNextIngameData();
		Assert.False(data.HasIngameDataLeft);
		Assert.Equal((1.5f, IngameData.Kind.CRASH, (short)3, -2), (readCrash.Time, readCrash.Type, readCrash.Index, readCrash.Value));
		Assert.Equal((IngameData.Kind.NEAR_PASS, 2), (readNearPass.Type, readNearPass.Value));

		// ResetIndexes rewinds the reader, so the first position is read again.
		data.ResetIndexes();
		Assert.Equal(0.1f, data.GetNextOppponentPosition().Time);
		// Empty positions with null events must report no events left rather than throw.
		Assert.False(new MultiplayerData(new byte[0], null).HasIngameDataLeft);
	}

	[Fact]
	public void achievementsAreQueuedOnce()
	{
		// The queue is static and outlives a test, so it is cleared first; the repeated bronze
		// request must not be queued a second time.
		Achievements.pendingAchievements = null;
		Achievements.prepareAchievementForUnlock(Constants.achievementRacerBronze);
		Achievements.prepareAchievementForUnlock(Constants.achievementNoBrakeGold);
		Achievements.prepareAchievementForUnlock(Constants.achievementRacerBronze);
		Assert.Equal(new[] { Constants.achievementRacerBronze, Constants.achievementNoBrakeGold }, Achievements.pendingAchievements);
		Achievements.unlockPendingAchievements();
	}
}
