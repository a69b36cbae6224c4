/*
 * Makes a projectile that sits under a parent until Launch is called. Launch plays an optional
 * sound, pushes it sideways and detaches it, and starts any TimeBomb countdown. After launch,
 * touching a Player sends that player a Hit message and explodes it. Being hit by a player
 * projectile credits pointsValue to the shooter, shows a points display and explodes it. Explode
 * either returns the object to ObjectPool, after which Reset restores it, or destroys it.
 */
using UnityEngine;
using UnityEngine.UI;

public class BatEgg : MonoBehaviour {

    public GameObject explosionPrefab;
    public AudioClip bounceClip;
    public GameObject pointsDisplayPrefab;
    public bool poolOnDestroy;
    public int pointsValue;
    public AudioClip launchClip;
    public bool triggered;
    /// <summary>
    /// Relative speed of the first non-player collision. Later bounces pass speed divided by it to
    /// PlayClipAt, e.g. 4 / 8 = 0.5.
    /// </summary>
    float initialMag;
    int initialPointsValue;
    void Awake()
    {
        // Kept so Reset can restore pointsValue after it is changed.
        initialPointsValue = pointsValue;
    }

    public void Reset()
    {
        if (GetComponent<TimeBomb>() != null)
        {
            GetComponent<TimeBomb>().Reset();
            // Restores gravity 1 and drag 0 so a pooled object can be reused.
            GetComponent<Rigidbody2D>().gravityScale = 1;
            GetComponent<Rigidbody2D>().drag = 0;
        }
        pointsValue = initialPointsValue;
    }

    public void Explode()
    {
        GameObject explosion = (GameObject)Instantiate(explosionPrefab);
        explosion.transform.position = transform.position;
        // A pooled object keeps its TimeBomb for reuse; otherwise it is removed before destroying.
        if (GetComponent<TimeBomb>() != null && !poolOnDestroy)
            Destroy(GetComponent<TimeBomb>());
        if (poolOnDestroy)
        {
            ObjectPool.instance.PoolObject(gameObject);
        }
        else
        {
            Transform particles = transform.Find("Particles");
            if (particles)
            {
                // Stopping emission and unparenting lets the existing particles outlive the
                // destroyed object.
                particles.GetComponent<ParticleSystem>().emissionRate = 0;
                particles.parent = null;
            }
            Destroy(gameObject);
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Contact does nothing until Launch has set triggered.
        if (!triggered) return;
        if (other.gameObject.CompareTag("Player"))
        {
            other.transform.SendMessage("Hit",gameObject);
            Explode();
        }
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        if (Debug.isDebugBuild)
            Debug.Log("Grenade collided with: " + other.gameObject.name);
        if (!other.gameObject.CompareTag("Player"))
        {
            // Captured only once; a zero speed leaves it zero, so the next collision captures
            // again.
            if (initialMag == 0)
                initialMag = other.relativeVelocity.magnitude;
            // Impacts at speed 2 or less make no sound.
            if(other.relativeVelocity.magnitude > 2)
                AudioHelper.PlayClipAt(bounceClip, transform.position, AudioManager.PITCH_RANDOM, other.relativeVelocity.magnitude / initialMag);
        }
    }

    public void Launch()
    {
        if (!triggered)
        {
            if (launchClip != null)
                AudioHelper.PlayClipAt(launchClip, transform.position);            
            GetComponent<Rigidbody2D>().isKinematic = false;
            // A negative parent x scale flips the push to the right. This must run before the
            // parent is cleared below.
            GetComponent<Rigidbody2D>().AddForce(Vector3.left* transform.parent.localScale.x * 100);
            triggered = true;
            transform.parent = null;
            if (GetComponent<TimeBomb>() != null)
            {
                GetComponent<TimeBomb>().StartCountdown();
            }
        }        
    }

    public void Hit(GameObject other)
    {
        if(other.CompareTag("PlayerProjectile"))
        {
            Color pointsColor = Color.white;
            // Points are credited only when the projectile has a source; the color then comes from
            // that Player, otherwise it stays white.
            if (other.GetComponent<Projectile>().sourceGameObject != null)
            {
                other.GetComponent<Projectile>().sourceGameObject.SendMessage("AddPoints", pointsValue, SendMessageOptions.DontRequireReceiver);
                GameObject source = other.GetComponent<Projectile>().sourceGameObject;
                pointsColor = source.GetComponent<Player>().Attributes.color;
            }

            // Zero or negative values explode without showing a number.
            if (pointsValue > 0)
            {
                GameObject
                    display = (GameObject)Instantiate(pointsDisplayPrefab, transform.position, Quaternion.identity);
                var textMesh = display.GetComponent<TextMesh>();
                // Point filtering keeps the font texture's pixels sharp.
                textMesh.font.material.mainTexture.filterMode = FilterMode.Point;
                textMesh.text = pointsValue.ToString();
                textMesh.color = pointsColor;
            }
            Explode();
        }
    }
}
