using UnityEngine;

/// <summary>
/// Fades the music out once a player enters its trigger. A MusicLooper on the same object starts
/// at once instead of waiting for that trigger.
/// </summary>
public class FadeOutMusic : MonoBehaviour {
	private bool triggered;

	void OnTriggerEnter2D(Collider2D other) {
		if (!triggered && other.CompareTag("Player")) {
			triggered = true;
			Global.Instance.FadeOutMusic();
		}
	}
}
