// Stand-in for Unity's Random (UnityEngine), written from its callers in src/.
namespace UnityEngine
{
	public static class Random
	{
		static int s_Seed = System.Environment.TickCount;
		static System.Random s_Rng = new System.Random(s_Seed);
		/// <summary>
		/// Seeded sequences differ from Unity's.
		/// </summary>
		public static int seed { get { return s_Seed; } set { s_Seed = value; s_Rng = new System.Random(value); } }
		public static float value { get { return (float)(s_Rng.Next() / (double)(int.MaxValue - 1)); } }
		public static float Range(float min, float max) { return min + (max - min) * value; }
		public static int Range(int min, int max) { return min < max ? s_Rng.Next(min, max) : min == max ? min : s_Rng.Next(max + 1, min + 1); }
	}
}
