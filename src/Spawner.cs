using UnityEngine;
using System.Collections;

/// <summary>
/// Releases the objects in spawnPrefab (live objects, such as the pooled coins a dying player
/// drops) at this position with a random upward push: all at once when spawnImmediate, otherwise
/// one every 0.1 s. The spawner removes itself when done.
/// </summary>
public class Spawner : MonoBehaviour {
	public GameObject[] spawnPrefab;
	public bool spawnImmediate;

	private const float spawnInterval = 0.1f;
	private const float spawnForce = 500f;

	void Start() {
		StartCoroutine(Spawn());
	}

	IEnumerator Spawn() {
		if (spawnPrefab != null) {
			foreach (GameObject obj in spawnPrefab) {
				if (obj != null) {
					Release(obj);
				}
				if (!spawnImmediate) {
					yield return new WaitForSeconds(spawnInterval);
				}
			}
		}
		Destroy(gameObject);
	}

	void Release(GameObject obj) {
		obj.transform.position = transform.position;
		obj.SetActive(true);
		Rigidbody2D body = obj.GetComponent<Rigidbody2D>();
		if (body) {
			body.AddForce(new Vector2(Random.Range(-1f, 1f), Random.Range(0.5f, 1f)) * spawnForce);
		}
	}
}
