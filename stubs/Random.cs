// Stands in for UnityEngine.Random: one global generator (xorshift128) fully determined by its seed.
namespace UnityEngine
{
	public static class Random
	{
		static uint s0, s1, s2, s3;
		static int pSeed;

		static Random() { InitState(0); }

		public static void InitState(int seed)
		{
			pSeed = seed;
			s0 = (uint)seed;
			s1 = s0 * 1812433253u + 1u;
			s2 = s1 * 1812433253u + 1u;
			s3 = s2 * 1812433253u + 1u;
		}

		public static int seed
		{
			get { return pSeed; }
			set { InitState(value); }
		}

		static uint Next()
		{
			uint t = s0 ^ (s0 << 11);
			s0 = s1; s1 = s2; s2 = s3;
			s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
			return s3;
		}

		// 0..1, both ends included
		public static float value => (Next() & 0x7FFFFFu) / 8388607f;

		// max excluded (min returned when min == max)
		public static int Range(int min, int max)
		{
			if (min == max) return min;
			if (min < max) return (int)(min + (long)(Next() % (ulong)((long)max - min)));
			return (int)(min - (long)(Next() % (ulong)((long)min - max)));
		}

		// both ends included
		public static float Range(float min, float max) => min + (max - min) * value;
	}
}
