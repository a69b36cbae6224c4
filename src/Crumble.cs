/*
 * A platform that crumbles under a grounded player: the first qualifying stay sets triggered,
 * spawns crumblePrefab, plays the AudioSource clip and starts DoCrumble. That fades the object out
 * over lifetime seconds, then destroys it or disables the collider and starts Respawn, which after
 * respawnTime restores the collider and full opacity and clears triggered so it can crumble again.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(BoxCollider2D))]
[RequireComponent(typeof(SpriteRenderer))]
public class Crumble : MonoBehaviour
{
    public GameObject crumblePrefab;

    public float respawnTime = 5f;
	public float lifetime = 1f;
	public bool respawn = true;

    private bool triggered;

    private void Start()
    {
		// iTween is prepared here so the fade in DoCrumble can run on this object.
		iTween.Init (gameObject);
	}

    IEnumerator DoCrumble()
    {
		iTween.FadeTo (gameObject, 0.0f, lifetime);
		yield return new WaitForSeconds (lifetime);
		if (respawn) {
			GetComponent<Collider2D> ().enabled = false;
			StartCoroutine (Respawn ());
		} else {
			Destroy (gameObject);
		}
    }

    IEnumerator Respawn()
    {
        yield return new WaitForSeconds(respawnTime);
        GetComponent<Collider2D>().enabled = true;
		// Alpha 1 undoes the fade to 0 left by DoCrumble.
		GetComponent<Renderer>().material.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		triggered = false;
    }

	private void OnTriggerStay2D(Collider2D other)
	{
        if (!triggered &&  other.CompareTag("Player") && other.GetComponent<CharacterController2D>() != null && other.GetComponent<CharacterController2D>().isGrounded)
		{
            triggered = true;
			
			if (crumblePrefab != null) 
                Instantiate(crumblePrefab, transform.position, Quaternion.identity);
			
			if (GetComponent<AudioSource>())
                AudioHelper.PlayClipAt(GetComponent<AudioSource>().clip, transform.position);
                
            StartCoroutine (DoCrumble ());
		}
	}

    /// <summary>
    /// Leaving the screen after triggering restarts the respawn in place of the crumble's own, so
    /// the platform can reset while it is off screen.
    /// </summary>
    void OnBecameInvisible()
    {
        if (triggered && respawn && gameObject.activeInHierarchy)
        {
            StopAllCoroutines();
            StartCoroutine(Respawn());
        }
    }
}
