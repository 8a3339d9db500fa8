// Stand-in for the Unity engine's Random (Unity is not on this machine).
namespace UnityEngine
{
	public static class Random
	{
		private const int Steps = 1 << 24;

		private static System.Random s_random = new System.Random();

		public static void InitState(int seed)
		{
			s_random = new System.Random(seed);
		}

		/// <summary>
		/// Both ends included.
		/// </summary>
		public static float Range(float minInclusive, float maxInclusive)
		{
			int step = s_random.Next(0, Steps + 1);
			if (step == Steps)
			{
				return maxInclusive;
			}
			return minInclusive + (maxInclusive - minInclusive) * (step / (float)Steps);
		}

		/// <summary>
		/// The maximum is excluded; an empty range gives the minimum.
		/// </summary>
		public static int Range(int minInclusive, int maxExclusive)
		{
			if (maxExclusive <= minInclusive)
			{
				return minInclusive;
			}
			return s_random.Next(minInclusive, maxExclusive);
		}
	}
}
