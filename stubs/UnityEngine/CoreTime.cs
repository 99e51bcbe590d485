// Stand-in for Unity's Time: simulated clock advanced by EngineHost.Step (one FixedTimeStep per frame, scaled by timeScale).
namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }

		public static float realtimeSinceStartup
		{
			get
			{
				// Gives simulated time here, not wall-clock time as in Unity.
				return unscaledTime;
			}
		}

		public static int frameCount { get; private set; }
		public static float timeScale { get; set; } = 1f;

		public static float deltaTime
		{
			get
			{
				return EngineHost.FixedTimeStep * timeScale;
			}
		}

		public static float unscaledDeltaTime
		{
			get
			{
				return EngineHost.FixedTimeStep;
			}
		}

		public static float smoothDeltaTime
		{
			get
			{
				// Unsmoothed here; Unity averages recent frame times.
				return deltaTime;
			}
		}

		public static float fixedDeltaTime
		{
			get
			{
				return EngineHost.FixedTimeStep;
			}
		}

		internal static void Advance(float dt)
		{
			frameCount++;
			unscaledTime += dt;
			time += dt * timeScale;
		}

		internal static void Reset()
		{
			time = unscaledTime = 0;
			frameCount = 0;
			timeScale = 1f;
		}
	}
}
