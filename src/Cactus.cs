/*
 * A one-shot trap: player contact with its trigger, or a first Hit, runs LaunchNeedles. That moves
 * the cactus to the Default layer, plays any AudioSource, enables child colliders and frees child
 * Rigidbody2Ds as needles. After launch, triggered blocks a rerun, and a further Hit removes the
 * cactus's own collider.
 */
using UnityEngine;

public class Cactus : MonoBehaviour
{
    private bool triggered;
    
    private void LaunchNeedles()
    {
        if (triggered)
            return;

        triggered = true;
        gameObject.layer = LayerMask.NameToLayer("Default");

        if (GetComponent<AudioSource>())
			GetComponent<AudioSource>().Play();

        Collider2D[] colliders = GetComponentsInChildren<Collider2D>();
        foreach (Collider2D c in colliders)
        {
			c.enabled = true;
        }

        Rigidbody2D[] slats = GetComponentsInChildren<Rigidbody2D>();
        foreach (Rigidbody2D rb in slats)
        {
            rb.isKinematic = false;
            // A needle with local x scale -1 flies left and one with 1 flies right, at the global
            // projectile speed.
            rb.AddForce(new Vector2(rb.transform.localScale.x, 0) * Global.Instance.DefaultProjectileSpeed);
            rb.gameObject.GetComponent<SpriteRenderer>().sortingLayerName = "Foreground";
		}
    }

    private void Hit(GameObject other)
    {
        if (triggered)
        {
            Destroy(GetComponent<Collider2D>());
            return;
        }

        LaunchNeedles();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (triggered)
            return;

        if (other.CompareTag("Player"))
        {
            LaunchNeedles();
        }
    }
}
