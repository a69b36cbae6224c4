// Stand-in for UnityEngine.Time: scaled and unscaled clocks advanced by the frame loop.
namespace UnityEngine
{
	/// <summary>
	/// Static clocks advanced by BeginFrame; deltaTime gives fixedDeltaTime inside fixed steps.
	/// maximumDeltaTime is fixed at one third, unlike Unity's settable one.
	/// </summary>
	public class Time
	{
		static double scaledTime, unscaledTime, levelLoadTime;
		static float frameDelta;
		internal static bool inFixedStep;
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		public static float maximumDeltaTime { get { return 1f / 3f; } }
		public static int frameCount { get; private set; }
		public static float time { get { return (float)scaledTime; } }
		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDelta * timeScale; } }
		public static float unscaledDeltaTime { get { return frameDelta; } }
		public static float realtimeSinceStartup { get { return (float)unscaledTime; } }
		public static float timeSinceLevelLoad { get { return (float)(scaledTime - levelLoadTime); } }

		internal static void BeginFrame(float dt)
		{
			frameCount++;
			frameDelta = dt;
			unscaledTime += dt;
			scaledTime += dt * timeScale;
		}
		internal static void LevelLoaded() { levelLoadTime = scaledTime; }
		internal static void Reset()
		{
			scaledTime = unscaledTime = levelLoadTime = 0d;
			frameDelta = 0f;
			frameCount = 0;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
			inFixedStep = false;
		}
	}
}
