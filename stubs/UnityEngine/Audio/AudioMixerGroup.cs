// Stand-in for UnityEngine.Audio's AudioMixerGroup (a mixer output handle; mixes nothing); the real engine is not available here.
namespace UnityEngine.Audio
{
	public class AudioMixerGroup : Object
	{
	}
}
