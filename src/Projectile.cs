/*
 * A pooled projectile that, after Reset, flies with optional acceleration and sine wobble, sends
 * Hit to what it touches, spawns hit effects and counts player hits. It goes back to the
 * ObjectPool on a hit, when its lifetime or explode timer ends, or when it leaves view. Awake
 * records the prefab's damage, modifiers and scale, and Reset reassigns them and restarts the
 * timers each time a pooled instance is reused. The destroyed flag keeps one flight from pooling
 * the object twice.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(AudioClip))]
public class Projectile : MonoBehaviour {
    private ParticleSystem particles;
	/// <summary>
	/// Seconds until the projectile is pooled; -1 turns the timer off.
	/// </summary>
	public float lifetime = -1;
    /// <summary>
    /// Damage left for one more hit after the first; while above zero, the projectile survives that
    /// first hit.
    /// </summary>
    public float extraDamage = 0;
    private float initialDamage;
    public float damage = 1;

    public float accelerationPerSecond = 0;

    public Vector2 direction = Vector2.zero;

    public GameObject sourceGameObject;

	public bool destroyed = false;

    public bool explode = false;
    public GameObject explosionPrefab;
    public float explodeAfter = 2;

    public GameObject hitPrefab;

    public bool isExtraDamage = false;

    /// <summary>
    /// Sideways wobble settings: intensity is the velocity offset size and rate the degrees of
    /// phase per fixed step.
    /// </summary>
    [System.Serializable]
    public class Modifiers {
        public float sineIntensity = 0;
        public float sineRate = 0;
    }

    public Modifiers modifiers;

    private Vector3 baseSize;

    void Awake() {
        if (transform.Find("Particles")) {
            particles = transform.Find("Particles").GetComponent<ParticleSystem>();
        }
        initialDamage = damage;
        initialModifiers = modifiers;

        baseSize = transform.localScale;
        
        if (GetComponent<TrailRenderer>()) {
            GetComponent<TrailRenderer>().sortingLayerName = "Foreground";
            GetComponent<TrailRenderer>().sortingOrder = 99;
        }

        _rigidbody2D = GetComponent<Rigidbody2D>();
    }

    public Vector2 initialVelocity = Vector2.zero;

    public Modifiers initialModifiers;

    private float time = 0;

    void FixedUpdate() {
        // do acceleration
        if (accelerationPerSecond > 0) {
            // Acceleration pushes along direction, and speed is then capped at 25 scaled by the
            // current global projectile speed against the default; at the default speed the cap is
            // 25.
            _rigidbody2D.AddForce(direction * accelerationPerSecond * Time.deltaTime);
            _rigidbody2D.velocity = Vector2.ClampMagnitude(_rigidbody2D.velocity, 25 * Global.Instance.ProjectileSpeed / Global.Instance.DefaultProjectileSpeed);
        }

        // time counts fixed steps and Reset sets it to 40, so the wobble starts five steps after
        // launch. The velocity at that moment becomes the base, and a perpendicular offset is
        // added; with rate 10 one wave lasts 36 steps.
        if (modifiers.sineIntensity != 0 && time >= 45) {
            if (initialVelocity == Vector2.zero) {
                initialVelocity = _rigidbody2D.velocity;
            }
            float sin = Mathf.Sin(Mathf.Deg2Rad * time * modifiers.sineRate);
            _rigidbody2D.velocity = initialVelocity + (Vector2) (Quaternion.AngleAxis(90, Vector3.back) * direction * sin * modifiers.sineIntensity);
        }

        time += 1;
    }

    IEnumerator Explode() {
        yield return new WaitForSeconds(explodeAfter);
        if (explosionPrefab != null) {
            Instantiate(explosionPrefab, transform.position, Quaternion.identity);
        }
        Destroy();
    }

    public void Reset() {
        Reset(true);
    }

    public void Reset(bool playAudio) {
        if (particles) {
            particles.Clear();
        }

        damage = initialDamage;
        modifiers = initialModifiers;

        destroyed = false;
        accelerationPerSecond = 0;
        direction = Vector2.zero;
        transform.localScale = baseSize;

        // Starts the step counter at 40, five steps before the wobble threshold.
        time = 40f;
        initialVelocity = Vector2.zero;
        isExtraDamage = false;

        // Only non-player projectiles play their AudioSource clip on launch.
        if (!gameObject.CompareTag("PlayerProjectile") && playAudio) {
            AudioHelper.PlayClipAt(GetComponent<AudioSource>().clip, transform.position, AudioManager.PITCH_RANDOM);
        }

        if (lifetime > -1) {
            StartCoroutine(DestroyAfter());
        }

        if (explode) {
            StartCoroutine(Explode());
        }

        if (GetComponent<TrailRenderer>()) {
            GetComponent<TrailRenderer>().time = 0.05f;
        }
    }

    IEnumerator DestroyAfter() {
        yield return new WaitForSeconds(lifetime);
        if (!destroyed) {
            Destroy();
        }
    }

    public void DetachParticles() {
        Transform trans = transform.Find("Particles");
        if (trans) {
            // Unparents the particle child with emission stopped, so particles already emitted
            // stay on screen after the projectile is pooled.
            trans.GetComponent<ParticleSystem>().enableEmission = false;
            trans.parent = null;
        }
    }

    private Rigidbody2D _rigidbody2D;

    // destroy projectile and pool game object
	void Destroy () {
        // Stopping the coroutines cancels pending lifetime and explosion timers; the destroyed
        // check means only the first of hit, timeout, explosion and leaving view pools the object.
        StopAllCoroutines();
		if ( !destroyed ) {
			destroyed = true;

			StopCoroutine( "DestroyAfter" );
            ObjectPool.instance.PoolObject( gameObject );
		}
	}

    void OnTriggerEnter2D(Collider2D other) {
        // don't hit the thing that spawned this because our collider is a trigger
        if (other.CompareTag("Enemy") && gameObject.CompareTag("EnemyProjectile")) return;
        if (other.CompareTag("Player") && gameObject.CompareTag("PlayerProjectile")) return;
        // The target is messaged while damage still holds the full value, before any piercing
        // switch below.
        other.SendMessage("Hit", gameObject, SendMessageOptions.DontRequireReceiver);

        // Non-ground targets get the hit effect parented to them so it follows; ground hits take a
        // pooled ground effect at the projectile's position.
        if (hitPrefab && other.gameObject.layer != LayerMask.NameToLayer("Ground")) {
            GameObject obj = (GameObject) Instantiate(hitPrefab, other.transform.position, Quaternion.identity);
            obj.transform.parent = other.transform;
        } else if (other.gameObject.layer == LayerMask.NameToLayer("Ground") && Global.Instance.groundHitPrefab) {
            ObjectPool.instance.GetObjectForType(Global.Instance.groundHitPrefab.name, false, transform.position);
        }

        // Hits on anything that isn't ground, or on destructible ground, count toward the shooting
        // player's stats.
        if (gameObject.CompareTag("PlayerProjectile") && sourceGameObject != null && sourceGameObject.GetComponent<Player>() != null) {
            if (other.gameObject.layer != LayerMask.NameToLayer("Ground") || other.gameObject.CompareTag("Destructible")) {
                PlayerAttributes attr = sourceGameObject.GetComponent<Player>().Attributes;
                attr.levelStats.enemiesHit++;
                attr.sessionStats.enemiesHit++;
                sourceGameObject.GetComponent<Player>().SaveAttributes(attr);
            }
        }

        // destroy unless piercing

        if (extraDamage > 0) {
            // The first hit turns a piercing projectile into one carrying only the leftover
            // damage; the next hit finds extraDamage at zero and pools it.
            damage = extraDamage;
            extraDamage = 0;
            isExtraDamage = true;
        } else {
            Destroy();
        }
    }

    void OnBecameInvisible() {
        Destroy();
    }
}
