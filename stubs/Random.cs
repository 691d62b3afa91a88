// Stands in for UnityEngine.Random: one global System.Random, fully determined by its seed.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random pRandom;
		static int pSeed;

		static Random() { InitState(0); }

		public static void InitState(int seed)
		{
			pSeed = seed;
			pRandom = new System.Random(seed);
		}

		public static int seed
		{
			get { return pSeed; }
			set { InitState(value); }
		}

		// max excluded (min returned when min == max; when min > max, above max up to min)
		public static int Range(int min, int max) => min <= max ? pRandom.Next(min, max) : (int)(min - pRandom.NextInt64((long)min - max));
	}
}
