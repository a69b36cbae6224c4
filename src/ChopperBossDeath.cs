/*
 * Spawns explosions at random points in this object's renderer bounds, parented to it, from Start
 * until it is no longer visible to any camera.
 */
using UnityEngine;
using System.Collections;

public class ChopperBossDeath : MonoBehaviour {
	public GameObject explosionPrefab;
	
	private float explosionFreq = 0.5f;
	private float freqRandom = 0.25f;

	void Start()
	{
		StartCoroutine(RandomExplosion());
	}

	private IEnumerator RandomExplosion()
	{
		float randomX = Random.Range(GetComponent<Renderer>().bounds.min.x, GetComponent<Renderer>().bounds.max.x);
		float randomY = Random.Range(GetComponent<Renderer>().bounds.min.y, GetComponent<Renderer>().bounds.max.y);
		GameObject obj = (GameObject)Instantiate(explosionPrefab, new Vector2(randomX, randomY), Quaternion.identity);
		obj.transform.parent = gameObject.transform;
		// 0.5 ± 0.25 gives waits between 0.25 and 0.75 seconds; each round then starts the next as
		// a new coroutine.
		yield return new WaitForSeconds(explosionFreq + Random.Range(-freqRandom, freqRandom));
		StartCoroutine(RandomExplosion());
	}

	void OnBecameInvisible()
	{
		StopAllCoroutines();
	}
}
