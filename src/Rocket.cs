/*
 * Handles a rocket that stays kinematic and inert until Launch makes it dynamic, pushes it down,
 * and starts its effects and audio. After launch, touching a player or colliding with an enabled
 * collision makes it explode. A player projectile can shoot it down and award points. Explode
 * leaves an explosion, lets a trail fade out, spawns prefabs in a circle, and then pools or
 * destroys the rocket.
 */
using UnityEngine;


[RequireComponent(typeof(Rigidbody2D))]
public class Rocket : MonoBehaviour
{
    public GameObject explosionPrefab;
    public GameObject[] spawnPrefab;

    public float initialVelocity = 5f;

    public GameObject pointsDisplayPrefab;
    public int pointsValue;

    public GameObject particles;

    public GameObject _light;

    public Transform warhead;

    /// <summary>
    /// Set by Launch. Before that, contacts are ignored, and subclasses also check it to skip
    /// movement.
    /// </summary>
    protected bool launched;

    public bool poolOnDestroy;

    public string rocketId;

    /// <summary>
    /// Scales HomingRocket's speed and its turn smoothing time.
    /// </summary>
    protected float speedMultiplier = 1.0f;

    public void Start ()
    {	
	}


    protected void Explode()
    {
        var expl = Instantiate(explosionPrefab);
        if (warhead)
        {
            expl.transform.position = warhead.position;
        }
        else
        {
            expl.transform.position = transform.position;
        }

        // The trail particles are detached and stop emitting so their existing particles can
        // finish. A pooled rocket keeps its child so the trail can be reused.
        Transform particles = transform.Find("Particles");
        if (particles && poolOnDestroy == false)
        {
            particles.GetComponent<ParticleSystem>().emissionRate = 0;
            particles.parent = null;
        }

        // Spin.
        if (spawnPrefab.Length > 0)
        {
            // Spawned prefabs sit 1.5 units from the rocket, evenly spaced from a random starting
            // angle. With three prefabs, they are 120 degrees apart.
            float spinAngleIncrement = 360f / spawnPrefab.Length;
            float spinAngle = Random.Range(0, 360f);
            Vector3 spinDir = transform.position + (Vector3.left * 1.5f);

            foreach (GameObject e in spawnPrefab)
            {
                Quaternion rotation = Quaternion.Euler(new Vector3(0, 0, spinAngle));
                Vector3 spawnPosition = (rotation * (spinDir - transform.position)) + transform.position;
                GameObject g = (GameObject)Instantiate(e, spawnPosition, Quaternion.identity);
                // Spawned critters are triggered right away.
                if (g.GetComponent<Enemy_Critter>())
                {
                    g.GetComponent<Enemy_Critter>().Trigger();
                }
                spinAngle += spinAngleIncrement;
            }
        }

        if (poolOnDestroy)
        {
            ObjectPool.instance.PoolObject(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
	}


	/// <summary>
	/// Overlap with a player damages that player through its Hit and also destroys the rocket.
	/// </summary>
	void OnTriggerStay2D(Collider2D other)
	{
        // We need the launched flag to make sure the rocket is not exploding when it's still in the silo.
        if (!launched)
        {
            return;
        }

		if ( other.gameObject.CompareTag("Player") )
		{
			other.gameObject.SendMessage("Hit", gameObject);

			Explode();
		}
	}


    void OnCollisionEnter2D(Collision2D other)
    {
        if (!other.enabled)
        {
            // If some random collider on this object (e.g. the player's launch zone) triggers this, ignore it.
            return;
        }
        Explode();
    }


    public void Launch()
    {
        if (particles)
        {
            particles.SetActive(true);
        }
        if (_light)
        {
            _light.SetActive(true);
        }

        Rigidbody2D rb = GetComponent<Rigidbody2D>();
        // Switching off kinematic is also what lets Hit accept shots, so the rocket can only be
        // shot down after launch.
        rb.isKinematic = false;
        rb.AddForce(Vector2.down * initialVelocity, ForceMode2D.Impulse);

        foreach (AudioSource source in GetComponents<AudioSource>())
        {
            source.Play();
        }
        launched = true;
    }


	// Our player shot us!  Kill us, give points to the player, and make a pointsDislpay appear
	public void Hit ( GameObject other )
	{
        // A kinematic rocket, one that has not launched, ignores player shots.
        if (other.CompareTag("PlayerProjectile") && !GetComponent<Rigidbody2D>().isKinematic)
        {
            if (pointsValue > 0)
            {
                Color pointsColor = Color.white;
                // Points go to the player that fired the projectile, and the display takes that
                // player's color. Without a source, the display is white and no points are added.
                if (other.GetComponent<Projectile>().sourceGameObject != null)
                {
                    other.GetComponent<Projectile>().sourceGameObject.SendMessage("AddPoints", pointsValue);
                    pointsColor = other.GetComponent<Projectile>().sourceGameObject.GetComponent<Player>().Attributes.color;
                }
                GameObject pointsDisplay = (GameObject)Instantiate(pointsDisplayPrefab, transform.position, Quaternion.identity);
                TextMesh tm = pointsDisplay.GetComponent<TextMesh>();
                tm.font.material.mainTexture.filterMode = FilterMode.Point;
                tm.color = pointsColor;
                tm.text = pointsValue.ToString();
                // Values over 250 are shown at twice the font size.
                if (pointsValue > 250)
                {
                    tm.fontSize *= 2;
                }
            }
            
            // Only rockets with a non-empty id announce their destruction.
            if (rocketId != string.Empty)
            {
                GameEventDispatcher.ROCKET_DESTROYED.FireEvent(rocketId);
            }

            Explode();
        }
    }
}
