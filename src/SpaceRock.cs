/*
 * Handles a drifting rock that a player projectile can destroy for points, and that hurts a player
 * when they collide. When it explodes, it leaves an explosion effect, lets its trail fade out, and
 * scatters the spawnPrefab objects with random pushes.
 */
using UnityEngine;

[RequireComponent(typeof(ConstantVelocity))]
public class SpaceRock : MonoBehaviour
{
    public GameObject explosionPrefab;
    public GameObject[] spawnPrefab;

    public GameObject pointsDisplayPrefab;
    public int pointsValue;


	void Explode()
	{
		GameObject expl = (GameObject) Instantiate(explosionPrefab);
		expl.transform.position = transform.position;

		Transform particles = transform.Find("Particles");
		if ( particles )
		{
			particles.GetComponent<ParticleSystem>().emissionRate = 0;
			particles.parent = null;
		}

        if (spawnPrefab.Length > 0)
        {
            foreach (GameObject g in spawnPrefab)
            {
                GameObject go = (GameObject)Instantiate(g, transform.position, Quaternion.identity);
                // Each axis of the push is random in -1..1 and then scaled to -400..400. Only
                // spawned objects that have a Rigidbody2D are pushed.
                Vector2 force = new Vector2(UnityEngine.Random.Range(-1.0f, 1.0f), UnityEngine.Random.Range(-1.0f, 1.0f));
                force *= 400;
                if (go.GetComponent<Rigidbody2D>())
                {
                    go.GetComponent<Rigidbody2D>().AddForce(force);
                }
            }
        }

        Destroy(gameObject);
	}


    void OnCollisionEnter2D(Collision2D other)
    {
        // Only a player collision damages the player and destroys the rock. Other collisions are
        // ignored.
        if (other.gameObject.CompareTag("Player"))
        {
            other.transform.SendMessage("Hit", gameObject);

            Explode();
        }
    }


    public void OnBecameVisible()
	{
        // WORKAROUND - The actual correct fix is to either get the particle system to use our custom shader,
        // or for all of the particle system options to NOT snuff out like the bug is doing right now!
	    if (GetComponentInChildren<ParticleSystem>() != null)
	    {
	        GetComponentInChildren<ParticleSystem>().emissionRate = 20;
	    }
	}


	// Our player shot us!  Kill us, give points to the player, and make a pointsDislpay appear
	public void Hit ( GameObject other )
	{
        if ( other.CompareTag("PlayerProjectile") )
        {
            // Smaller rocks are worth more: pointsValue 100 at scale 0.5 gives 200. Any scale
            // above 1 is fixed at 150. A scale of exactly 1 gives pointsValue.
            float points = pointsValue / transform.localScale.x;
            if (transform.localScale.x > 1)
            {
                points = 150;
            }
            Color pointsColor = Color.white;
            if (other.GetComponent<Projectile>().sourceGameObject != null)
            {
                // The player receives the truncated whole number, and the display shows the float
                // value.
                other.GetComponent<Projectile>().sourceGameObject.SendMessage("AddPoints", (int)points);
                pointsColor = other.GetComponent<Projectile>().sourceGameObject.GetComponent<Player>().Attributes.color;
            }
            GameObject pointsDisplay = (GameObject)Instantiate(pointsDisplayPrefab, transform.position, Quaternion.identity);
            TextMesh tm = pointsDisplay.GetComponent<TextMesh>();
            tm.font.material.mainTexture.filterMode = FilterMode.Point;
            tm.color = pointsColor;
            tm.text = points.ToString();
            // Values of 500 or more are shown at twice the font size.
            if (points >= 500)
            {
                tm.fontSize *= 2;
            }
            Explode();
        }
	}
}
