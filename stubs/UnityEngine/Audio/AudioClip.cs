// Stand-in for UnityEngine's AudioClip (a sound asset; only its length, which the host may set); the real engine is not available here.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public float length { get; set; } = 1f;
	}
}
