// Stand-in for the Unity engine's Time (Unity is not on this machine).
namespace UnityEngine
{
	/// <summary>
	/// Advanced only by Player.Frame: no clock is read.
	/// </summary>
	public static class Time
	{
		internal static double s_time;
		internal static double s_realtime;

		public static float deltaTime { get; internal set; }

		public static float fixedDeltaTime { get; set; } = 0.02f;

		public static float time
		{
			get { return (float)s_time; }
		}

		public static float realtimeSinceStartup
		{
			get { return (float)s_realtime; }
		}

		public static int frameCount { get; internal set; }

		internal static void Reset()
		{
			s_time = 0.0;
			s_realtime = 0.0;
			deltaTime = 0f;
			fixedDeltaTime = 0.02f;
			frameCount = 0;
		}
	}
}
