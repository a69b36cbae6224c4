/*
 * Drives a rocket that flies straight along its local up axis and, after a delay, steers toward a
 * jittered point near the closest player. Launch starts two timers: one begins retargeting every
 * 0.1 seconds, and the other optionally explodes the rocket. Update turns and pushes the rigidbody
 * each frame, but only after the rocket has launched.
 */
using System.Collections;
using UnityEngine;


[RequireComponent(typeof(Rigidbody2D))]
public class HomingRocket : Rocket
{
	public bool launchOnStart;
	public float explodeAfter;
	public float speed = 10f;
	public float targetingSpeed = 0.25f;
	public float targetingDelay = 2f;

    Vector2? target;


	void Start()
	{
        base.Start();
	}


	public void OnEnable()
	{
		// A pooled rocket may be re-enabled with coroutines from its previous flight still
		// running; stopping them and dropping the old target keeps old timers from exploding or
		// retargeting it.
		StopAllCoroutines();
		launched = false;
		target = null;
		if (launchOnStart)
		{
			Launch();
		}
	}


	public void Launch()
	{
        base.Launch();
        StartCoroutine(DelayTargeting());
        if (explodeAfter > 0)
        {
            StartCoroutine(DelayedExplode());
        }
	}


    /// <summary>
    /// The rocket flies straight for targetingDelay seconds before it starts homing.
    /// </summary>
    IEnumerator DelayTargeting()
    {
        yield return new WaitForSeconds(targetingDelay);
        StartCoroutine(AcquireTarget());
    }

    IEnumerator DelayedExplode()
    {
        yield return new WaitForSeconds(explodeAfter);
        Explode();
    }


    /// <summary>
    /// Picks a new aim point ten times a second, offset by up to 5 units on each axis from the
    /// closest player, so the rocket weaves instead of tracking exactly. With no player, target is
    /// cleared and the rocket keeps its current heading.
    /// </summary>
    IEnumerator AcquireTarget()
    {
        while (true)
        {
            Player p = Global.Instance.GetClosestPlayer(transform.position);
            if (p != null)
            {
                target = p.transform.position;
                target += new Vector2(Random.Range(-5.0f, 5.0f), Random.Range(-5.0f, 5.0f));
            }
            else
            {
                target = null;
            }
            yield return new WaitForSeconds(.1f);
        }
    }
	
	
	void Update()
	{
		if (!launched)
		{
			return;
		}
		float turnVelocity = 0;
		if (target != null)
		{
            Vector2 v = target.Value - (Vector2)transform.position;
            float angle = Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg;
			// The nose points along local up, so the target's angle is shifted by 90 degrees.
			// turnVelocity starts at 0 every frame. The smoothing time shrinks as speedMultiplier
			// grows: 0.25 / 1 gives 0.25 seconds.
			float a = Mathf.SmoothDampAngle(transform.rotation.eulerAngles.z, angle - 90, ref turnVelocity, targetingSpeed / speedMultiplier);
			transform.rotation = Quaternion.AngleAxis(a, Vector3.forward);
		}
		Vector3 velocity = transform.rotation * Vector3.up;
		// Velocity is set rather than added, so the speed stays constant at speed *
		// speedMultiplier, which is 10 with the defaults.
		gameObject.GetComponent<Rigidbody2D>().velocity = velocity * (speed * speedMultiplier);
	}
}
