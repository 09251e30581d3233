// Stand-in for the game engine's scripting API (UnityEngine): Random, a seedable xorshift generator shared by the whole game.
using System;

namespace UnityEngine
{
	public sealed class Random
	{
		static int s_Seed;
		static uint s_X, s_Y, s_Z, s_W;

		static Random() { ResetStatics(); }

		internal static void ResetStatics() => InitState(Environment.TickCount ^ Guid.NewGuid().GetHashCode());

		/// <summary>Setting the seed restarts the generator, so the same seed repeats the same sequence.</summary>
		public static int seed
		{
			get => s_Seed;
			set => InitState(value);
		}

		public static void InitState(int newSeed)
		{
			s_Seed = newSeed;
			s_X = (uint)newSeed;
			s_Y = s_X * 1812433253u + 1u;
			s_Z = s_Y * 1812433253u + 1u;
			s_W = s_Z * 1812433253u + 1u;
		}

		static uint Next()
		{
			uint t = s_X ^ (s_X << 11);
			s_X = s_Y; s_Y = s_Z; s_Z = s_W;
			s_W = s_W ^ (s_W >> 19) ^ t ^ (t >> 8);
			return s_W;
		}

		/// <summary>A number in 0..1, both ends included.</summary>
		public static float value => (Next() & 0x7FFFFFu) / (float)0x7FFFFF;

		/// <summary>min..max, both ends included.</summary>
		public static float Range(float min, float max) => min + (max - min) * value;

		/// <summary>min..max-1: the maximum is excluded.</summary>
		public static int Range(int min, int max)
		{
			if (max > min) return min + (int)(Next() % (uint)((long)max - min));
			if (max < min) return min - (int)(Next() % (uint)((long)min - max));
			return min;
		}
	}
}
