/*
 * Shared enemy behaviour. Awake turns the difficulty into a speed multiplier, and OnEnable starts
 * a loop that tracks the nearest player every 0.1 seconds. Hit is the entry point through which
 * player projectiles do damage. A hit the enemy survives applies knockback, a red flash and a hit
 * effect. A fatal hit awards points, spawns death effects, calls the DeathEvent hook and then
 * pools or deactivates the object. Subclasses read player and speedMultiplier, and those that move
 * with a CharacterController2D apply the queued knockbackForce in their own Update.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(Rigidbody2D))]
public class Enemy_Base : SpriteBase
{
    /// <summary>
    /// Subclasses overwrite this starting value in their constructor or Start. Hit subtracts
    /// projectile damage and treats zero or below as death.
    /// </summary>
    protected float health = 1.0f;
    /// <summary>
    /// GameObject of the nearest player, refreshed by GetClosestPlayer. It is null when no player
    /// is found, so subclasses check it before use.
    /// </summary>
    protected GameObject player;
    /// <summary>
    /// Stays 1.0 unless Awake picks Easy (0.75) or Hard or HardcoreBadass (1.25).
    /// </summary>
    protected float speedMultiplier = 1.0f;
    protected bool invincible = false;
    /// <summary>
    /// Pending knockback from Hit, where null means none is queued. It is set only through
    /// QueueKnockback and cleared by the subclass that applies it.
    /// </summary>
    protected Vector2? knockbackForce = null;

    //UI & Effects
    float damageEffectTime = 0.25f;

    //Editor variables
    public GameObject pointsDisplayPrefab;
    public int pointsValue;
    public bool invincibleOnHit;
    public bool poolOnDestroy;
    public GameObject deathPrefab;
    public GameObject hitPrefab;
    public bool rotateDeathPrefab;

    //Coroutines
    private IEnumerator damageCoroutine;


    public float Health
    {
        get
        {
            // Health left negative by an overkill hit reads as 0. For example, 1.0 health hit for
            // 2 damage returns 0 rather than -1.
            return Mathf.Clamp(health, 0, Mathf.Infinity);
        }
    }

    public bool Invincible
    {
        get
        {
            return invincible;
        }
    }

    public void Awake()
    {
        // Difficulties not listed here keep the default multiplier of 1.0. Derived classes with
        // their own Awake call base.Awake() so this still runs.
        switch (StateManager.Instance.DifficultyLevel)
        {
            case StateManager.Difficulty.Easy:
                speedMultiplier = 0.75f;
                break;
            case StateManager.Difficulty.Hard:
            case StateManager.Difficulty.HardcoreBadass:
                speedMultiplier = 1.25f;
                break;
        }
    }

	public void OnEnable ()
    {
        // The loop keeps itself going by starting a new copy of itself. StopAllCoroutines in
        // OnDisable ends it, and enabling the object again restarts it.
        StartCoroutine(GetClosestPlayer());
	}
    public void OnDisable()
    {
        // Stopping all coroutines cuts off any flash in progress, so the reference is cleared to
        // keep the next hit from stopping a coroutine that is no longer running, and the
        // invincibility the flash would have ended ends here.
        StopAllCoroutines();
        damageCoroutine = null;
        invincible = false;
    }

	public void Start () 
	{
		
	}

    /// <summary>
    /// Tints every child sprite red by ramping green and blue from 0 to 1 over damageEffectTime,
    /// one step every 0.1 s. For example, 0.1 s in both channels are 0.4. Lerp clamps, so passes
    /// after the time is up set them to 1.
    /// </summary>
    IEnumerator DamageEffect()
    {
        bool effectActive = true;
        float startTime = Time.timeSinceLevelLoad;

        while(effectActive)
        {
            // The time is checked before the colour update, so the final pass still paints full
            // green and blue. Invincibility set by Hit ends together with the flash.
            if (Time.timeSinceLevelLoad > startTime + damageEffectTime)
            {
                effectActive = false;
                invincible = false;
            }

            Renderer[] renderers = GetComponentsInChildren<Renderer>();
            foreach (Renderer r in renderers)
            {
                if (r is SpriteRenderer && r.sharedMaterial.HasProperty("_Color"))
                {
                    Color c = r.material.color;
                    c.g = Mathf.Lerp(0, 1, (Time.timeSinceLevelLoad - startTime) / damageEffectTime);
                    c.b = Mathf.Lerp(0, 1, (Time.timeSinceLevelLoad - startTime) / damageEffectTime);
                    r.material.color = c;
                }
            }

            yield return new WaitForSeconds(0.1f);
        }

        // Cleared so that Hit does not try to stop a coroutine that has already finished.
        damageCoroutine = null;
    }

    IEnumerator GetClosestPlayer()
    {
        // Global is asked again on each pass, so player follows whichever player is closest at the
        // time.
        Player p = Global.Instance.GetClosestPlayer(transform.position);
        if (p != null)
        {
            player = p.gameObject;
        }
        else
        {
            player = null;
        }
        // After 0.1 s a fresh copy of this coroutine is started instead of looping inside this
        // one.
        yield return new WaitForSeconds(0.1f);
        StartCoroutine(GetClosestPlayer());
    }

    /// <summary>
    /// Hook run on a fatal hit, after points and effects are spawned and before the object is
    /// pooled or deactivated. Subclasses release attached objects here.
    /// </summary>
    protected virtual void DeathEvent() {}

	public void Hit(GameObject other) 
	{
        // Hits that reach an inactive or disabled enemy, such as one returned to the pool, do
        // nothing.
        if (!isActiveAndEnabled) return;

		// Only player projectiles count, and only while health is above zero and the enemy is not
		// invincible.
		if (other.CompareTag("PlayerProjectile") && health > 0 && !invincible) {
			Projectile proj = other.GetComponent<Projectile> ();

            // A shield child takes the hit and health is left untouched, unless the projectile is
            // marked as extra damage.
            if (GetComponentInChildren<Shield>() != null && !proj.isExtraDamage)
            {
                GetComponentInChildren<Shield>().Hit(other);
                return;
            }

			Player p = proj.sourceGameObject != null ? proj.sourceGameObject.GetComponent<Player> () : null;
			// Projectiles fired by a player whose lives are below zero do no damage.
			if (p != null && p.Attributes.lives < 0)
            {
                if (Debug.isDebugBuild) Debug.Log("Dead player hit enemy");
				return;
			}

			health -= proj.damage;
			if (health > 0) {

                if (other.GetComponent<Rigidbody2D>())
                {
                    Rigidbody2D bullet = other.GetComponent<Rigidbody2D>();

                    // Enemies using a CharacterController2D get knockback queued for their own
                    // Update. The size depends only on damage: a 1-damage bullet gives 25 along
                    // its direction of travel, whatever the bullet's speed.
                    if (gameObject.GetComponent<CharacterController2D>())
                    {
                        QueueKnockback(bullet.velocity.normalized * proj.damage * 25.0f);
                    }
                    else if (gameObject.GetComponent<Rigidbody2D>()) //Enemies
                    {
                        //Knockback not applied if target is still kinematic and the object's aren't a bat (floaty)
                        Rigidbody2D rb = gameObject.GetComponent<Rigidbody2D>();
                        if (!rb.isKinematic || this is Enemy_Bat)
                        {
                            // This impulse scales with both bullet speed and damage. For example,
                            // a velocity of 20 and damage of 1 give an impulse of 5.
                            rb.AddForce(bullet.velocity * proj.damage * 0.25f, ForceMode2D.Impulse);
                        }
                    }
                }

                // An invincibleOnHit enemy ignores hits until the flash ends.
                invincible = invincibleOnHit;
                // A new hit restarts the flash from full red instead of letting two flashes run
                // over each other.
                if (damageCoroutine != null) StopCoroutine(damageCoroutine);
                damageCoroutine = DamageEffect();
                StartCoroutine(damageCoroutine);

                if (hitPrefab)
                {
                    GameObject hitInst = null;
                    // A pooled copy of the hit prefab is reused when the pool has one. Otherwise a
                    // new one is instantiated at the point of impact.
                    hitInst = ObjectPool.instance.GetObjectForType(hitPrefab.name, false, other.transform.position);
                    if (!hitInst)
                    {
					    hitInst = (GameObject)Instantiate(hitPrefab, other.transform.position, Quaternion.identity);
                    }


                    AudioSource audio = hitInst.GetComponent<AudioSource>();
                    if (audio)
                    {
                        // Stopping first makes a reused instance play its sound again from the
                        // start.
                        audio.Stop();
                        audio.Play();
                    }
                }
			} else {
                //If original shot by player, award points
                Color pointsColor = Color.white;
				if (other.GetComponent<Projectile> ().sourceGameObject != null)
                {
					// Because of DontRequireReceiver, a source without an AddPoints receiver is
					// skipped quietly. The source's Player colour then tints the points text.
					other.GetComponent<Projectile> ().sourceGameObject.SendMessage ("AddPoints", pointsValue, SendMessageOptions.DontRequireReceiver);
                    GameObject player = other.GetComponent<Projectile> ().sourceGameObject;
                    pointsColor = player.GetComponent<Player>().Attributes.color;
				}

                if (deathPrefab)
                {
                    GameObject deathInst;

                    if (rotateDeathPrefab)
                    {
                        deathInst = (GameObject)Instantiate(deathPrefab, transform.position, transform.rotation);
                    }
                    else
                    {
                        deathInst = (GameObject)Instantiate(deathPrefab, transform.position, Quaternion.identity);
                    }

                    // The death effect copies the enemy's scale, so a mirrored enemy gets a
                    // mirrored effect. It is also placed under the same parent.
                    deathInst.transform.localScale = transform.localScale;

                    if (transform.parent != null)
                    {
                        deathInst.transform.parent = gameObject.transform.parent;
                    }
                }

                Transform particleGenerator = transform.Find("Particles");
                // For enemies that are not pooled, the particle child is detached with emission
                // set to 0. Particles already in flight then finish after the enemy disappears.
                if (particleGenerator && !poolOnDestroy)
                {
                    particleGenerator.GetComponent<ParticleSystem>().emissionRate = 0;
                    particleGenerator.parent = null;
                }

                //Display Points
                if (pointsValue > 0)
                {
                    GameObject pointsDisplayInst = (GameObject)Instantiate(pointsDisplayPrefab, transform.position, Quaternion.identity);
                    TextMesh tm = pointsDisplayInst.GetComponent<TextMesh>();
                    tm.font.material.mainTexture.filterMode = FilterMode.Point;
                    tm.color = pointsColor;
                    tm.text = pointsValue.ToString();

                    // Point values of 500 or more are shown at double font size.
                    if (pointsValue >= 500) tm.fontSize *= 2;
                }

                DeathEvent();

                //Destroy Enemy
                if (poolOnDestroy)
                {
                    //Pool all pooled child objects
                    for (int i = 0; i < transform.childCount; i++)
                    {
                        Transform child = transform.GetChild(i);
                        // Children tagged PooledPrefab go back to the pool before the enemy itself
                        // does.
                        if (child.CompareTag("PooledPrefab"))
                        {
                            ObjectPool.instance.PoolObject(child.gameObject);
                        }
                    }
                    ObjectPool.instance.PoolObject(gameObject);
                }
                else
                {
                    // Deactivating the object runs OnDisable, which stops the coroutines and
                    // clears invincibility.
                    gameObject.SetActive(false);
                }
			}
		}
	}

    /// <summary>
    /// Keeps only the first force until a subclass applies it. Forces queued before then are
    /// dropped, so two hits in one frame push only once.
    /// </summary>
    public void QueueKnockback(Vector2 force)
    {
        if (knockbackForce == null)
        {
            knockbackForce = force;
        }
    }
}
