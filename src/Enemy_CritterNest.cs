/*
 * Nest that, the first time it becomes visible, waits initialDelay and then takes a spawnPrefab
 * object from the pool every spawnFrequency seconds while on screen, up to maxSpawn. It can itself
 * be shot as an enemy with 6 health.
 */
using UnityEngine;
using System.Collections;

public class Enemy_CritterNest : Enemy_Base
{
    public float spawnFrequency = 2.5f;
    public float initialDelay = 0.5f;
    public GameObject spawnPrefab;
    public int maxSpawn = 8;
    public bool onlyPooled = true;

    bool visible = false;
    bool triggered = false;
    int spawnCount = 0;

    void Start()
    {
        health = 6.0f;
        base.Start();
    }

    IEnumerator Spawn()
    {
        yield return new WaitForSeconds(initialDelay);
        while (true)
        {
            if (spawnPrefab != null && visible)
            {
                // A null from the pool skips this pass without counting toward maxSpawn.
                GameObject spawnInst = ObjectPool.instance.GetObjectForType(spawnPrefab.name, onlyPooled);
                if (spawnInst != null)
                {
                    spawnInst.transform.position = transform.position;

                    //Special case for critters - reset critter state to default
                    if (spawnInst.GetComponent<Enemy_Critter>() != null)
                    {
                        Enemy_Critter critter = spawnInst.GetComponent<Enemy_Critter>();
                        // Reset clears the critter's earlier state. poolOnDestroy makes its death
                        // return it to the pool instead of deactivating it.
                        critter.Reset();
                        critter.poolOnDestroy = true;
                    }

                    spawnCount++;
                }
            }

            // Passes while off screen still wait. The loop ends once maxSpawn objects have been
            // placed, 8 by default.
            if (spawnCount < maxSpawn)
            {
                yield return new WaitForSeconds(spawnFrequency);
            }
            else
            {
                break;
            }
        }
    }

    void OnBecameVisible()
    {
        // triggered is never cleared, so each nest starts spawning only once.
        if (!triggered)
        {
            StartCoroutine(Spawn());
            triggered = true;
        }

        visible = true;
    }

    void OnBecameInvisible()
    {
        visible = false;
    }

}
