/*
 * Recolours the shield's sprite, and any light on it, every 0.1 seconds while enabled, either
 * cycling hues or blinking red. A hit plays its sound at most once per clip length and, unless
 * infinite, uses up one hit, destroying the shield when the count reaches zero.
 */
using UnityEngine;
using System.Collections;

public class Shield : MonoBehaviour {

	public AudioClip hitClip;
	public bool infinte = true;
	public int hits = 1;
	public bool flash = false;	// Flashes red instead of cycling

	private float cycleStep = 0;	// Used for sine-cycling
	private float frequency = 0.3f;	// For sine-cycling
	private float cycleLength = 32.0f;	// When sine-cycle should restart
	private float timeScale = 0.1f;	// How long to wait between cycle steps
	private float lastHit;	// When was the last time this hit something

	private SpriteRenderer _renderer;
	private Light _light;

	void Awake() {
		_renderer = GetComponent<SpriteRenderer>();
		_light = GetComponent<Light>();
	}

	void OnEnable () {	
		StartCoroutine(Cycle());
	}

	void OnDisable () {
		StopAllCoroutines();
	}

	IEnumerator Cycle() {
		while (true) {
			Color c = _renderer.color;

			if (flash) {
				c = Color.red;

				// cycleStep only holds whole numbers, so alpha alternates between 0 and 1 each
				// step, giving a blink.
				c.a = cycleStep % 2.0f;
			} else {
				// The channels are sine waves a third of a turn apart (2.094 and 4.189 radians are
				// 120 and 240 degrees), each ranging from -0.5 to 1.5.
				c.r = Mathf.Sin(frequency * cycleStep) + 0.5f;
				c.g = Mathf.Sin(frequency * cycleStep + 2.0943951f) + 0.5f;
				c.b = Mathf.Sin(frequency * cycleStep + 4.1887902f) + 0.5f;
				c.a = 1.0f;
			}

			_renderer.color = c;
			if (_light)
				_light.color = c;

			cycleStep++;

			// Steps 0 to 32 are shown; reaching 33 restarts the cycle at 0.
			if (cycleStep > cycleLength)
				cycleStep = 0;

			yield return new WaitForSeconds(timeScale);
		}
	}

	public void Hit(GameObject other) {
		if (hitClip != null && Time.timeSinceLevelLoad > lastHit + hitClip.length) {
			AudioHelper.PlayClipAt(hitClip, this.transform.position, AudioManager.PITCH_RANDOM);
			lastHit = Time.timeSinceLevelLoad;
		}

		if (!infinte) {
			hits--;
			// With hits 2 the shield takes two hits, being destroyed on the second.
			if (hits == 0) {
				Destroy(this.gameObject);
			}
		}

		return;
	}
}
