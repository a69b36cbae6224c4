/*
 * Fires volleys of spawned objects along this object's z rotation plus angleOffset. StartShooting
 * runs Run, which waits initialDelay and then, every shootFrequency × frequencyMultiplier seconds,
 * starts shotCount DoShoot coroutines. Each DoShoot takes an object from ObjectPool, or
 * instantiates one if allowed, resets it and pushes its Rigidbody2D. spawnCount persists across
 * volleys, capping spawns and reducing critter and egg points.
 */
using UnityEngine;
using System.Collections;

public class Cannon : MonoBehaviour
{
	public int shotCount = 1;

	public float initialDelay = 0.5f;
	public float shotDelay = 0.2f;
	public float speedMultiplier = 1f;
	public float shootFrequency = 2.5f;
	public float frequencyMultiplier = 1f;

	public GameObject projectile;
	public bool onlyPooled = false;
	public bool allowInstantiation = false;

	public float angleOffset = 0;
	public float addTorque = 0;
	public bool applyRotation;
	public float staticRotation = 0;

	public bool playAudio = true;
	public bool ignoreVisibility = false;
	public bool ignoreDifficulty = false;
	public bool pointsReduction = true;
	/// <summary>
	/// Zero or less means no cap; otherwise DoShoot stops spawning once spawnCount reaches it, and
	/// nothing in this class resets the count.
	/// </summary>
	public int spawnLimit = 0;
	int spawnCount = 0;

	bool shooting = false;
	public bool Shooting
	{
		get { return shooting; }
	}

	void OnDrawGizmos()
	{
		float degRad = (transform.eulerAngles.z + angleOffset) * Mathf.Deg2Rad;
		Vector2 projDir = new Vector2(Mathf.Cos(degRad), Mathf.Sin(degRad));
		projDir.Normalize();
		Gizmos.DrawLine(transform.position, transform.position + (Vector3)projDir * 5);
	}

	private IEnumerator Run()
	{
		yield return new WaitForSeconds(initialDelay);
		while(true)
		{
			for(int i = 0; i < shotCount; i++)
			{
				// Shot i waits i × shotDelay, so shotCount 3 with shotDelay 0.2 fires at 0, 0.2
				// and 0.4 seconds into the volley.
				StartCoroutine("DoShoot", i * shotDelay);
			}
			// frequencyMultiplier is read on every cycle, so a boss changing it alters the next
			// wait; for example 2.5 × 0.75 gives 1.875 seconds.
			yield return new WaitForSeconds(shootFrequency * frequencyMultiplier);
		}
	}

	private bool CanShoot()
	{
		if(!ignoreVisibility)
		{
            // Visibility is judged by the parent's Renderer, so unless ignoreVisibility is set the
            // cannon needs a parent that has one.
            var renderer = transform.parent.GetComponent<Renderer>();
            if(!renderer.isVisible)
            {
                return false;
            }
        }
        return true;
    }
	
	private int ReducePoints(int basePoints)
	{
		// The count already includes the current spawn, so the first spawn keeps full points; with
		// base 100, spawn 3 gives 100 / 4 = 25 and spawn 4 gives 12 by integer division, which
		// drops to 0.
		if (spawnCount > 1)
		{
			int points = basePoints / (int)Mathf.Pow(2, spawnCount - 1);
			if (points < 25)
				points = 0;
			return points;
		}
		else
		  return basePoints;
	}
	
	private IEnumerator DoShoot(float delay)
	{
		if (delay > 0)
			yield return new WaitForSeconds(delay);
		if (!CanShoot())
		{
			if (Debug.isDebugBuild) Debug.Log("!CanShoot");
			yield break;
		}
		if (spawnLimit > 0 && spawnCount >= spawnLimit)
		{
			if (Debug.isDebugBuild) Debug.Log("Spawn limit exceeded");
			yield break;
		}
		// The count rises before the pool lookup, so a shot that gets no object still uses up a
		// slot toward spawnLimit and the points reduction.
		spawnCount++;

		if(Debug.isDebugBuild) Debug.Log("Trying object pool");
		var projInst = ObjectPool.instance.GetObjectForType(projectile.name, onlyPooled);
		if (projInst == null && allowInstantiation)
		{
			if(Debug.isDebugBuild) Debug.Log("Attempting to instantiate");
			projInst = (GameObject)Instantiate(projectile, transform.position, Quaternion.identity);
		}
		if(projInst == null)
		{
			yield break;
		}

		projInst.transform.position = transform.position;
		if(projInst.GetComponent<Projectile>() != null)
		{
			Projectile projScript = projInst.GetComponent<Projectile>();
			projScript.Reset(playAudio);
		}
		if(applyRotation)
		{
			// This rotation ignores the cannon's own z angle: offset 90 with staticRotation 0
			// gives 0 degrees.
			projInst.transform.rotation = Quaternion.AngleAxis(angleOffset - 90 + staticRotation, new Vector3(0, 0, 1));
		}

		if (projInst.GetComponent<Enemy_Critter>())
		{
			var critter = projInst.GetComponent<Enemy_Critter>();
			critter.Reset();
			critter.poolOnDestroy = true;
			critter.Trigger();
			if(pointsReduction)
			    critter.pointsValue = ReducePoints(critter.pointsValue);
		}
		if (projInst.GetComponent<BatEgg>())
		{
			if(Debug.isDebugBuild) Debug.Log("Resetting grenade");
			var grenade = projInst.GetComponent<BatEgg>();
			grenade.Reset();
			if (pointsReduction)
				grenade.pointsValue = ReducePoints(grenade.pointsValue);
		}

		var projRigBody = projInst.GetComponent<Rigidbody2D>();

		// A random spread of up to 2 degrees either way is added to each shot.
		var degRad = (transform.eulerAngles.z + angleOffset + Random.Range(-2f, 2f)) * Mathf.Deg2Rad;
		Vector2 projDir = new Vector2(Mathf.Cos(degRad), Mathf.Sin(degRad));
		projDir.Normalize();

		float projectileSpeed = Global.Instance.DefaultProjectileSpeed;
		if(!ignoreDifficulty)
		{
			projectileSpeed = Global.Instance.ProjectileSpeed;
		}
		if(projInst.GetComponent<Projectile>())
		{
			projInst.GetComponent<Projectile>().direction = projDir;
		}
		// The spawned object must have a Rigidbody2D; the push is a force, so the resulting speed
		// also depends on the body's mass.
		projRigBody.AddForce(projDir * projectileSpeed * speedMultiplier);
		if(addTorque != 0)
		{
			projRigBody.AddTorque(addTorque);
		}
	}
	
	public void ShootOnce()
	{
		StartCoroutine(DoShoot(0));
	}

	public void StartShooting()
	{
		// The flag keeps a second Run from starting while one is live; an inactive or disabled
		// cannon ignores the call.
		if(isActiveAndEnabled && !shooting)
		{
			StartCoroutine(Run());
			shooting = true;
		}
	}

	public void StopShooting()
	{
		// This also cancels shots still waiting inside DoShoot, including those from ShootOnce.
		StopAllCoroutines();
		shooting = false;
	}
}
