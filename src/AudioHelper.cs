using UnityEngine;

/// <summary>
/// One-shot sounds: each call makes a temporary object with an AudioSource playing the clip, which
/// is destroyed after the clip's length. The object is returned so callers can tell whether the
/// sound is still playing. A null clip plays nothing and returns null.
/// </summary>
public static class AudioHelper {
	public static GameObject PlayClipAt(AudioClip clip, Vector3 position) {
		return Play(clip, position, 1f, 1f, 1f);
	}

	/// <summary>
	/// pitchRandom varies the pitch by up to that much either way (AudioManager.PITCH_RANDOM).
	/// </summary>
	public static GameObject PlayClipAt(AudioClip clip, Vector3 position, float pitchRandom) {
		return PlayClipAt(clip, position, pitchRandom, 1f);
	}

	public static GameObject PlayClipAt(AudioClip clip, Vector3 position, float pitchRandom, float pitch) {
		return Play(clip, position, pitch + Random.Range(-pitchRandom, pitchRandom), 1f, 1f);
	}

	public static GameObject PlayClipAtPitch(AudioClip clip, Vector3 position, float pitch) {
		return Play(clip, position, pitch, 1f, 1f);
	}

	/// <summary>
	/// Non-positional, at the given volume.
	/// </summary>
	public static GameObject PlayClip2D(AudioClip clip, float volume) {
		return Play(clip, Vector3.zero, 1f, volume, 0f);
	}

	public static GameObject PlayClipUI(AudioClip clip) {
		return Play(clip, Vector3.zero, 1f, 1f, 0f);
	}

	private static GameObject Play(AudioClip clip, Vector3 position, float pitch, float volume, float spatialBlend) {
		if (clip == null) {
			return null;
		}
		GameObject go = new GameObject("OneShotAudio");
		go.transform.position = position;
		AudioSource source = go.AddComponent<AudioSource>();
		source.clip = clip;
		source.pitch = pitch;
		source.volume = volume;
		source.spatialBlend = spatialBlend;
		source.Play();
		Object.Destroy(go, clip.length);
		return go;
	}
}
