/*
 * A breakable crate damaged in Hit: a Projectile subtracts its damage and an Explosion empties
 * health. While health remains it shows a pooled hit effect and, at 1 or less, a damaged sprite.
 * At 0 or below it flings its slats loose, spawns its spawnPrefab entries in a ring, plays the
 * smash sound, creates any death effect and destroys itself. Optional shaking and impact thuds run
 * alongside.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Rigidbody2D), typeof(BoxCollider2D))]
public class Crate : MonoBehaviour
{
	public bool shake;

	public float explosionMultiplier = 1f;
	public float health = 2f;
	
	public GameObject[] slats;
	public GameObject[] spawnPrefab;
	
	public AudioClip smashClip;
	public AudioClip thudClip;
	public GameObject braceObject;
	public Sprite damagedSprite;
	public GameObject hitPrefab;
	public GameObject deathPrefab;
    
	private float initialMag;
	private Rigidbody2D _rigidbody2D;

	void Start()
	{
		if(shake)
		{
			_rigidbody2D = GetComponent<Rigidbody2D>();
			StartCoroutine(ShakeCo());
		}
	}

	/// <summary>
	/// Gives an upward impulse of 10 every one to three seconds until the crate is gone;
	/// _rigidbody2D is fetched only when shake is on, the only case that starts this.
	/// </summary>
	IEnumerator ShakeCo()
	{
		while(true)
		{
			yield return new WaitForSeconds(Random.Range(1f,3f));
			_rigidbody2D.AddForce(Vector2.up * 10, ForceMode2D.Impulse);
		}
	}

    void OnCollisionEnter2D(Collision2D other)
    {
        // The first impact speed is the reference, so a later impact of 8 against a first 4 passes
        // a ratio of 2.
        if (initialMag == 0)
            initialMag = other.relativeVelocity.magnitude;

        if (other.relativeVelocity.magnitude > 2)
        {
            AudioHelper.PlayClipAt(thudClip, transform.position, AudioManager.PITCH_RANDOM, other.relativeVelocity.magnitude / initialMag);
        }
    }

    private void Hit(GameObject other)
    {
        // With the default multiplier each torque and sideways force component is drawn from -500
        // to 500, and the upward push from 0 to 1000.
        float explosionForce = 500f * explosionMultiplier;

        Projectile proj = other.gameObject.GetComponent<Projectile>();
        Explosion exp = other.gameObject.GetComponent<Explosion>();
        // Anything that is neither a Projectile nor an Explosion leaves the crate untouched.
        if (proj || exp)
        {
            if (proj != null)
                health -= proj.damage;
            else
                health = 0f;
                
            if (health <= 0)
            {
                // Each slat is unparented so it outlives the crate, its 3D Rigidbody made dynamic,
                // and drawn two sorting orders higher.
                foreach (GameObject slat in slats)
                {
                    slat.transform.parent = null;
                    slat.GetComponent<Rigidbody>().isKinematic = false;
                    slat.GetComponent<Rigidbody>().AddTorque(new Vector3(Random.Range(-explosionForce, explosionForce), Random.Range(-explosionForce, explosionForce), Random.Range(-explosionForce, explosionForce)));
                    slat.GetComponent<Rigidbody>().AddForce(new Vector3(Random.Range(-explosionForce, explosionForce), Random.Range(0, explosionForce * 2), Random.Range(-explosionForce, explosionForce)));
                    slat.GetComponent<Renderer>().sortingOrder += 2;
                }

                if (spawnPrefab.Length > 0)
                {
                    // The ring is split into equal steps from a random start, so 4 prefabs land 90
                    // degrees apart; the point one unit left of the crate is rotated about its
                    // center, giving a radius of 1.
                    float angle = 360f / spawnPrefab.Length;
                    float randomAngle = Random.Range(0f, 360f);
                    Vector3 center = transform.position + Vector3.left * 1f;

                    foreach (GameObject prefab in spawnPrefab)
                    {
                        Quaternion rotation = Quaternion.Euler(new Vector3(0f, 0f, randomAngle));
                        Vector3 pos = rotation * (center - transform.position) + transform.position;
                        GameObject instance = (GameObject)Instantiate(prefab, pos, Quaternion.identity);

                        if (!prefab.CompareTag("Enemy"))
                        {
                            // Non-enemy spawns are pushed outward along their unit offset, a force
                            // of magnitude 500.
                            Vector2 force = (pos - transform.position);
                            force *= 500;
                            instance.GetComponent<Rigidbody2D>().AddForce(force);
                        }

                        randomAngle += angle;
                    }
                }

                AudioHelper.PlayClipAt(smashClip, transform.position, AudioManager.PITCH_RANDOM);
                
                if (deathPrefab)
                    Instantiate(deathPrefab, transform.position, Quaternion.identity);

                Destroy(gameObject);
            }
            else
            {
                if (hitPrefab)
                {
                    GameObject hitEffect = ObjectPool.instance.GetObjectForType(hitPrefab.name, false);
                    hitEffect.transform.position = other.transform.position;
                }

                // With default health 2, a projectile of damage 1 leaves 1 and swaps in the
                // damaged sprite; the next one breaks the crate.
                if (health <= 1 && damagedSprite)
                    braceObject.GetComponent<SpriteRenderer>().sprite = damagedSprite;
            }
        }
    }
}
