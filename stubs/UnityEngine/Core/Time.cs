// Part of the stand-in for the Unity engine: the game clock, advanced by the stand-in's frame loop
// with the real clock (scaled by timeScale).
namespace UnityEngine
{
	public static class Time
	{
		public static float time => (float)Engine.s_Time;
		public static float deltaTime => Engine.s_DeltaTime;
		public static float unscaledDeltaTime => Engine.s_UnscaledDeltaTime;
		public static float realtimeSinceStartup => (float)Engine.RealTime;
		public static int frameCount => Engine.s_FrameCount;
		public static float timeScale
		{
			get { return Engine.s_TimeScale; }
			set { Engine.s_TimeScale = value < 0f ? 0f : value; }
		}
	}
}
