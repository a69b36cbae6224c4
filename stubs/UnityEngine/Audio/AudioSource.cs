// Stand-in for UnityEngine's AudioSource (plays for its clip's length and reports it; sounds nothing); the real engine is not available here.
using System;
using UnityEngine.Audio;

namespace UnityEngine
{
	public sealed class AudioSource : Behaviour
	{
		[NonSerialized] bool playing, scheduled;
		[NonSerialized] double start;
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float pitch { get; set; } = 1f;
		public float volume { get; set; } = 1f;
		public float spatialBlend { get; set; }
		public int priority { get; set; } = 128;
		public bool bypassEffects { get; set; }
		public bool bypassListenerEffects { get; set; }
		public bool bypassReverbZones { get; set; }
		public AudioMixerGroup outputAudioMixerGroup { get; set; }
		public void Play() { playing = clip != null && isActiveAndEnabled; scheduled = false; start = Time.time; }
		public void PlayScheduled(double time) { playing = clip != null && isActiveAndEnabled; scheduled = true; start = time; }
		public void Stop() => playing = false;
		public bool isPlaying
		{
			get
			{
				if (playing && !isActiveAndEnabled) playing = false;
				if (!playing || loop) return playing;
				double now = scheduled ? AudioSettings.dspTime : Time.time;
				// The end time ignores pitch here; in Unity, a pitch of 2 finishes the clip in
				// half its length.
				return playing = now - start < clip.length;
			}
		}
	}
}
