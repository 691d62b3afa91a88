// Stands in for UnityEngine.Time: the host steps a fixed 1/60 s per frame (EngineHost.Step).
namespace UnityEngine
{
	public sealed class Time
	{
		const float cDelta = 1f / 60f;
		static double sTime;
		static int sFrame;

		public static float deltaTime { get { return cDelta; } }
		public static float time { get { return (float)sTime; } }
		public static float realtimeSinceStartup { get { return (float)sTime; } }
		public static int frameCount { get { return sFrame; } }

		internal static void mAdvance() { sFrame++; sTime += cDelta; }
		internal static void mReset() { sFrame = 0; sTime = 0; }
	}
}
