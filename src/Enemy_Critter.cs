/*
 * Critter that, on becoming visible, keeps pushing itself toward the nearest player with a
 * jittered force and plays its sound at a random pitch. Going off screen stops both. Reset
 * restores its colour, health and points and destroys attached effect objects, so that a pooled
 * critter can be spawned again by a nest.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(AudioSource))]
public class Enemy_Critter : Enemy_Base 
{
    public float swarmSpeed = 350.0f;

	bool triggered = false;

    int initialPointsValue;
    AudioSource _audio;

    void Awake()
    {
        base.Awake();
        // Stored once so that Reset can restore it.
        initialPointsValue = pointsValue;
    }

	void Start() 
	{
        health = 2.0f;
		base.Start ();
	}

    public void Trigger()
    {
        if (!_audio) _audio = GetComponent<AudioSource>();

		// The triggered flag stops a repeat call from starting duplicate coroutines. Both are
		// started by name.
		if (!triggered)
		{
			StartCoroutine("SwarmPlayer");
            StartCoroutine("RandomAudio");
			triggered = true;
		}
	}

    IEnumerator RandomAudio()
    {
        while (true)
        {
            if (!_audio.isPlaying)
            {
                _audio.pitch = Random.Range(0.9f, 1.1f);
                _audio.Play();
            }

            // Waits one clip length plus up to 10% before checking again. For example, a 0.5 s
            // clip waits 0.5 to 0.55 s.
            yield return new WaitForSeconds(_audio.clip.length * Random.Range(1.0f, 1.1f));
        }
    }

	IEnumerator SwarmPlayer() 
	{
        while (true)
        {
            if (player != null)
            {
                Vector2 force = player.transform.position - transform.position;
                force.x += Random.Range(-0.1f, 0.1f);
                force.y += Random.Range(-0.1f, 0.1f);
                force.Normalize();
                // The force is swarmSpeed scaled by difficulty, plus or minus up to 50. For
                // example, 350 on Easy gives 262.5 ± 50.
                force *= (swarmSpeed * speedMultiplier) + Random.Range(-50f, 50f);
                GetComponent<Rigidbody2D>().AddForce(force);
                // Speed is capped at 10 × speedMultiplier, which is 7.5 on Easy and 12.5 on Hard.
                GetComponent<Rigidbody2D>().velocity = Vector2.ClampMagnitude(GetComponent<Rigidbody2D>().velocity, 10.0f * speedMultiplier);
            }
            // The next push comes 1 to 3 seconds later.
            yield return new WaitForSeconds(2 + Random.Range(-1.0f, 1.0f));
        }
	}

	public void Reset()
	{
		triggered = false;

        Renderer[] renderers = GetComponentsInChildren<Renderer>();
        foreach (Renderer r in renderers)
        {
            if (r is SpriteRenderer && r.sharedMaterial.HasProperty("_Color"))
            {
                Color c = r.material.color;
                c.g = 1.0f;
                c.b = 1.0f;
                r.material.color = c;
            }
        }

        Elecrocute effect = GetComponentInChildren<Elecrocute>();
        if (effect)
        {
            Destroy(effect.gameObject);
        }

        Bloody bloody = GetComponentInChildren<Bloody>();
        if (bloody)
        {
            Destroy(bloody.gameObject);
        }

        health = 2.0f;
        pointsValue = initialPointsValue;
	}

    void OnBecameVisible()
    {
        Trigger();
    }

	void OnBecameInvisible()
	{
		// Clearing the flag lets the next OnBecameVisible start both loops again.
		triggered = false;
        StopAllCoroutines();
	}

}
