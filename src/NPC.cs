/*
 * Any Hit spawns deathPrefab where the NPC stands and destroys it.
 */
using UnityEngine;

public class NPC : MonoBehaviour
{
    public GameObject deathPrefab;

    public void Hit(GameObject other)
    {
        Instantiate(deathPrefab, transform.position, Quaternion.identity);

        Destroy(gameObject);
    }
}
