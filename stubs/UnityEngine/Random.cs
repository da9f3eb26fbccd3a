// Stand-in for Unity's Random: a shared seeded generator.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random generator = new System.Random();

		public static void InitState(int seed) { generator = new System.Random(seed); }

		// Both ends included.
		public static float Range(float minInclusive, float maxInclusive)
		{
			return minInclusive + (maxInclusive - minInclusive) * value;
		}

		// The upper end is excluded; an empty range gives min.
		public static int Range(int minInclusive, int maxExclusive)
		{
			return maxExclusive <= minInclusive ? minInclusive : generator.Next(minInclusive, maxExclusive);
		}

		public static float value { get { return (float)(generator.Next(0, 16777217) / 16777216.0); } }
	}
}
