using UnityEngine;
using System.Collections;

/// <summary>
/// The pooled marker shown where a rocket will come down: Warn blinks it and sounds its
/// AudioSource (unless muteAudio) for duration seconds, then returns it to the pool.
/// </summary>
public class RocketWarning : MonoBehaviour {
	public bool muteAudio;
	public float duration = 1.5f;

	private const float blinkInterval = 0.1f;

	public void Warn() {
		AudioSource audio = GetComponent<AudioSource>();
		if (audio && !muteAudio) {
			audio.Play();
		}
		StopAllCoroutines();
		StartCoroutine(Blink());
	}

	IEnumerator Blink() {
		Renderer warningRenderer = GetComponent<Renderer>();
		for (float t = 0; t < duration; t += blinkInterval) {
			if (warningRenderer) {
				warningRenderer.enabled = !warningRenderer.enabled;
			}
			yield return new WaitForSeconds(blinkInterval);
		}
		if (warningRenderer) {
			warningRenderer.enabled = true;
		}
		ObjectPool.instance.PoolObject(gameObject);
	}
}
