// Stand-in for Unity's Time and Screen (UnityEngine), written from their callers in src/.
namespace UnityEngine
{
	public static class Time
	{
		static double s_time, s_real;
		public static float time { get { return (float)s_time; } }
		public static float deltaTime { get; private set; }
		internal static float realtimeSinceStartup { get { return (float)s_real; } }
		internal static int frameCount { get; private set; }

		internal static void Advance(float dt)
		{
			frameCount++;
			deltaTime = dt;
			s_time += deltaTime;
			s_real += dt;
		}
		internal static void Reset() { s_time = s_real = 0; deltaTime = 0f; frameCount = 0; }
	}

	public static class Screen
	{
		/// <summary>
		/// Screen size is fixed at 640 by 960 here, unlike Unity, which reports the real display.
		/// </summary>
		public static int width { get { return 640; } }
		public static int height { get { return 960; } }
		public static float dpi { get { return 96f; } }
		public static int sleepTimeout { get; set; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}
}
