using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Reuses objects by prefab name. A pooled object is deactivated and kept until asked for again;
/// when none is pooled, a new one is made from the prefab of that name in objectPrefabs.
/// </summary>
public class ObjectPool : MonoBehaviour {
	public static ObjectPool instance;

	public GameObject[] objectPrefabs = new GameObject[0];

	private Dictionary<string, List<GameObject>> pooledObjects = new Dictionary<string, List<GameObject>>();

	void Awake () {
		instance = this;
	}

	/// <summary>
	/// Returns an active, unparented object: a pooled one, or unless onlyPooled a new instance of
	/// the prefab named objectType. Returns null when there is neither.
	/// </summary>
	public GameObject GetObjectForType (string objectType, bool onlyPooled) {
		List<GameObject> pool;
		if (pooledObjects.TryGetValue(objectType, out pool)) {
			while (pool.Count > 0) {
				GameObject obj = pool[pool.Count - 1];
				pool.RemoveAt(pool.Count - 1);
				// Skips objects destroyed or reactivated by someone else since they were pooled.
				if (obj != null && !obj.activeSelf) {
					obj.transform.parent = null;
					obj.SetActive(true);
					return obj;
				}
			}
		}
		if (onlyPooled) {
			return null;
		}
		foreach (GameObject prefab in objectPrefabs) {
			if (prefab != null && prefab.name == objectType) {
				GameObject obj = (GameObject)Instantiate(prefab, prefab.transform.position, prefab.transform.rotation);
				// Named after the prefab so PoolObject files it under the same name.
				obj.name = objectType;
				return obj;
			}
		}
		Debug.LogWarning("ObjectPool has no prefab named " + objectType);
		return null;
	}

	public GameObject GetObjectForType (string objectType, bool onlyPooled, Vector3 position) {
		GameObject obj = GetObjectForType(objectType, onlyPooled);
		if (obj != null) {
			obj.transform.position = position;
		}
		return obj;
	}

	/// <summary>
	/// Deactivates the object and keeps it under its name. It stays where it is in the hierarchy, so
	/// callers pooling children while walking them skip none.
	/// </summary>
	public void PoolObject (GameObject obj) {
		string objectType = obj.name.Replace("(Clone)", string.Empty).Trim();
		List<GameObject> pool;
		if (!pooledObjects.TryGetValue(objectType, out pool)) {
			pool = new List<GameObject>();
			pooledObjects.Add(objectType, pool);
		}
		obj.SetActive(false);
		if (!pool.Contains(obj)) {
			pool.Add(obj);
		}
	}
}
