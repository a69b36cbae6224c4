/*
 * Bat enemy that, once a camera first sees it, flies at a constant horizontal speed while bobbing
 * on a cosine wave. On death it releases the egg or pickup it carries.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class Enemy_Bat : Enemy_Base
{
    public float yCoeff = 1.0f;
    public float xVel = -5.0f;

    private bool visible = false;
    private float time;

    public Enemy_Bat()
    {
        health = 2.0f;
    }

    void Update()
    {
        if (!visible) return;

        Vector2 pos = transform.position;
        pos.x += xVel * Time.deltaTime;
        // Vertical speed follows the cosine of elapsed time, so the height traces a sine of
        // amplitude yCoeff about the height at which the bat was first seen.
        pos.y += Mathf.Cos(time) * yCoeff * Time.deltaTime;
        transform.position = pos;
        time += Time.deltaTime;
    }

    void OnBecameVisible()
    {
        visible = true;
    }

    void OnBecameInvisible()
    {
    }

    protected override void DeathEvent()
    {
        // A carried egg is launched first if there is one. Only without an egg is a pickup child
        // made non-kinematic and unparented, so that it falls free.
        BatEgg egg = GetComponentInChildren<BatEgg>();
        if (egg != null)
        {
            egg.Launch();
        }
        else
        {
            Pickup pickup = GetComponentInChildren<Pickup>();
            if (pickup != null)
            {
                pickup.gameObject.GetComponent<Rigidbody2D>().isKinematic = false;
                pickup.transform.parent = null;
            }
        }
    }

    public void Flap()
    {
        GetComponent<AudioSource>().Play();
    }
}
