// Stand-in for the game engine (UnityEngine): Time, a virtual clock that EngineLoop drives
// (never the wall clock, which is only read once, at the host's start).
namespace UnityEngine
{
	public static class Time
	{
		internal static double s_time;            // scaled game time
		internal static double s_fixed_time;      // scaled time of the last fixed step
		internal static double s_realtime;        // unscaled time
		internal static System.DateTime s_started; // the wall clock at the host's start
		internal static float s_delta;
		internal static float s_unscaled_delta;
		internal static bool s_in_fixed;
		internal static int s_frame;
		static float s_time_scale = 1f;

		public static float deltaTime { get { return s_in_fixed ? fixedDeltaTime : s_delta; } }
		public static float unscaledDeltaTime { get { return s_unscaled_delta; } }
		public static float time { get { return (float)(s_in_fixed ? s_fixed_time : s_time); } }
		public static float fixedDeltaTime { get { return EngineLoop.frame_time; } }

		public static float timeScale
		{
			get { return s_time_scale; }
			set { s_time_scale = value < 0f ? 0f : value; }
		}

		internal static void reset()
		{
			s_time = 0;
			s_fixed_time = 0;
			s_realtime = 0;
			s_started = System.DateTime.Now;
			s_delta = 0;
			s_unscaled_delta = 0;
			s_in_fixed = false;
			s_frame = 0;
			s_time_scale = 1f;
		}
	}
}
