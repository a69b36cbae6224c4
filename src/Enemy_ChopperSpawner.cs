/*
 * Chopper that bobs up and down while ConstantVelocity carries it across, spawning enemies at its
 * position while it is visible. Leaving the screen stops spawning and turns it around at a random
 * height for another pass.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(ConstantVelocity))]
public class Enemy_ChopperSpawner : MonoBehaviour 
{
	public GameObject enemyPrefab;

    public GameObject pickupPrefab;
    public GameObject speedBoostPrefab;

    Vector3 startingPos;
    float time = 0;

    public float startingSpawnFreq = 2.5f;
    float yCoeff = 1.0f;
    float spawnFreq = 2.5f;

	void Awake () 
	{
        startingPos = transform.position;
	}

    void Update()
    {
        Vector2 pos = transform.position;
        // Same cosine bob as the bat. time keeps growing here, and it also shortens the spawn
        // interval.
        pos.y += Mathf.Cos(time) * yCoeff * Time.deltaTime;
        transform.position = pos;
        time += Time.deltaTime;
    }

    public IEnumerator SpawnEnemy()
    {
        //Gradually decrease spawn freq
        spawnFreq = startingSpawnFreq - (time / 60.0f);
        // The interval drops by one second per minute of elapsed time and never goes below 1 s.
        // For example, 2.5 at the start reaches 1 after 90 seconds.
        if (spawnFreq < 1.0f) spawnFreq = 1.0f;

        yield return new WaitForSeconds(spawnFreq);
        // Nothing spawns while the sprite is off screen; the coroutine waits another interval
        // instead.
        if (GetComponent<SpriteRenderer>().isVisible)
        {
            //rare chance for an enemy to drop a pickup instead
            switch (Random.Range(0, 20))
            {
            // Random.Range(0, 20) returns 0 to 19, so 0 and 10 each come up 1 time in 20, spawning
            // pickupPrefab or speedBoostPrefab. The other 18 values spawn the enemy.
            case 0:
                GameObject.Instantiate(pickupPrefab, transform.position, Quaternion.identity);
                break;
            case 10:
                GameObject.Instantiate(speedBoostPrefab, transform.position, Quaternion.identity);
                break;
            default:
                GameObject.Instantiate(enemyPrefab, transform.position, Quaternion.identity);
                break;
            }
        }
        else
        {
            yield return new WaitForSeconds(spawnFreq);
        }
        // Each pass continues by starting a new copy of itself.
        StartCoroutine(SpawnEnemy());

    }

    void OnBecameInvisible()
    {
        // Stopping every coroutine also ends the SpawnEnemy chain before TurnAround runs.
        StopAllCoroutines();
        StartCoroutine(TurnAround());
    }

    void OnBecameVisible()
    {
        StartCoroutine(SpawnEnemy());
    }

    IEnumerator TurnAround ()
    {
        //Wait for remaining chopper to disappear offscreen
        yield return new WaitForSeconds(0.5f);
        ConstantVelocity cv = GetComponent<ConstantVelocity>();
        Vector3 velocity = cv.velocity;
        velocity.x *= -1.0f;
        cv.velocity = velocity;

        //Mirror scale
        Vector3 scale = transform.localScale;
        scale.x *= -1.0f;
        transform.localScale = scale;

        //random y axis
        Vector3 pos = transform.position;
        // The new height is chosen at random between the starting height and 8 units below it.
        pos.y = Random.Range(startingPos.y, startingPos.y - 8.0f);
        transform.position = pos;
        transform.localScale = scale;
    }

}
