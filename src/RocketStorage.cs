/*
 * On its first hit, marks the current level completed, adds AlienShipBoss to the saved unlocked
 * levels, swaps the camera fade texture and fades to Stats with AlienShipBoss queued next.
 * Explosions then keep spawning at random points in explosionRange around this object until it
 * becomes invisible.
 */
using UnityEngine;
using System.Collections;

public class RocketStorage : MonoBehaviour {

	public GameObject explosionPrefab;
	public Texture2D cameraFadeTex;
	public Vector2 explosionRange;

	/// <summary>
	/// Makes any later hit return early, so the save and fade run once.
	/// </summary>
	private bool triggered = false;

	private float explosionFreq = 0.5f;
	private float freqRandom = 0.25f;

	void OnDrawGizmos() {
		Gizmos.DrawWireCube(this.gameObject.transform.position, explosionRange);
	}

	IEnumerator RandomExplosion() {
		Vector3 pos = transform.position;
		
		// With explosionRange (4, 2) around (10, 0), x falls between 8 and 12 and y between -1 and
		// 1.
		float randomX = Random.Range(pos.x - explosionRange.x / 2, pos.x + explosionRange.x / 2);
		float randomY = Random.Range(pos.y - explosionRange.y / 2, pos.y + explosionRange.y / 2);

		GameObject obj = (GameObject) Instantiate(explosionPrefab, new Vector2(randomX, randomY), Quaternion.identity);

		obj.transform.parent = this.gameObject.transform;

		// Waits between 0.25 and 0.75 seconds before the next explosion.
		yield return new WaitForSeconds(explosionFreq + Random.Range(-freqRandom, freqRandom));

		StartCoroutine(RandomExplosion());
	}

	void OnBecameInvisible() {
		StopAllCoroutines();
	}

	public void Hit() {
		if (triggered)
			return;

		triggered = true;

		string nextLevelName = "AlienShipBoss";

		// Store last completed level before unlocking new ones
		StateManager.Instance.SetLastLevel(Application.loadedLevelName);
		// Save this to saved games right away
		AchievementManager.SetLevelAchievement(Application.loadedLevelName);

		// Loading first means the save writes the latest stored data plus the new level.
		SaveGameManager.Load();

		// Make sure that first level in episode unlocks even if skipped
		if (!SaveGame.data.unlockedLevels.Contains(nextLevelName))
			SaveGame.data.unlockedLevels.Add(nextLevelName);

		SaveGameManager.Save();

		iTween.CameraFadeSwap(cameraFadeTex);

		StartCoroutine(RandomExplosion());

		StateManager.Instance.SetNextLevel(nextLevelName);
		Global.Instance.FadeToLevel("Stats", 3f);
	}
}
