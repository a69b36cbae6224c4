// Stand-in for UnityEngine's ParticleSystem (holds its play and emission state; emits nothing); the real engine is not available here.
using System;

namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		[field: NonSerialized] public bool isPlaying { get; private set; }
		public bool enableEmission { get; set; } = true;
		public float emissionRate { get; set; } = 10f;
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
		public void Clear() { }
		public void Clear(bool withChildren) { }
	}
}
