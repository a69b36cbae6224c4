// Stand-in for UnityEngine.Audio's AudioMixerSnapshot (records the last snapshot transitioned to); the real engine is not available here.
using System.Runtime.CompilerServices;

namespace UnityEngine.Audio
{
	public class AudioMixerSnapshot : Object
	{
		internal static AudioMixerSnapshot current;
		public void TransitionTo(float timeToReach) => current = this;
		[ModuleInitializer]
		internal static void Init() => Engine.Resetting += () => current = null;
	}
}
