using UnityEngine;
using System;

/// <summary>
/// Counts the beats of the level music at bpm from the scene's start and raises BeatSyncEvent once
/// a beat with the running beat number (1, 2, 3...). It follows game time, so it halts while
/// paused.
/// </summary>
public class MusicSync : MonoBehaviour {
	public float bpm = 120f;

	public event Action<int> BeatSyncEvent;

	private float elapsed;
	private int beatNumber;

	void Update() {
		elapsed += Time.deltaTime;
		int beat = (int)(elapsed * bpm / 60f);
		while (beatNumber < beat) {
			beatNumber++;
			if (BeatSyncEvent != null) {
				BeatSyncEvent(beatNumber);
			}
		}
	}
}
