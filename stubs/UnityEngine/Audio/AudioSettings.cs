// Stand-in for UnityEngine's AudioSettings (the DSP clock: unscaled time since start); the real engine is not available here.
namespace UnityEngine
{
	public sealed class AudioSettings
	{
		public static double dspTime => Time.realtimeSinceStartup;
	}
}
