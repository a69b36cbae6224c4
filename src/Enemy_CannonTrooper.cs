/*
 * Cannon trooper that, while on screen, turns to face the nearest player, checking every half
 * second but turning at most once every 2 seconds. It mirrors its jetpack and cannon aim to match.
 * Without a jetpack it moves through a CharacterController2D, damping horizontal speed, falling
 * under gravity and taking half-strength queued knockback. With a jetpack, Update does nothing.
 * Becoming visible starts the child Cannon shooting.
 */
using UnityEngine;
using System.Collections;

public class Enemy_CannonTrooper : Enemy_Base
{
	const float DAMPING = 10.0f;
	CharacterController2D controller;
	Animator animator;

    public bool hasJetpack;

	private Vector2 velocity; 
	private bool visible = false;

    float lastDirectionChangeTime = 0;
    float changeDirectionDelay = 2.0f;

    public Enemy_CannonTrooper()
    {
        health = 4.0f;
    }

    public void Awake()
    {
        base.Awake();

        controller = GetComponent<CharacterController2D>();
        animator = GetComponent<Animator>();

        // The direction loop runs from Awake, but does nothing while the trooper is off screen or
        // before a player is known.
        StartCoroutine(ChangeDirection());
    }

    IEnumerator ChangeDirection()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.5f);

            if (visible && Time.timeSinceLevelLoad > lastDirectionChangeTime + changeDirectionDelay && player != null)
            {
                // A player at exactly the same x leaves the trooper facing left.
                if (player.transform.position.x > transform.position.x) facingDir = facing.Right;
                else facingDir = facing.Left;

                lastDirectionChangeTime = Time.timeSinceLevelLoad;
                ApplyDirectionChange();
            }
        }
    }

    void ApplyDirectionChange()
    {
        switch (facingDir)
        {
            case facing.Right:
                transform.localScale = new Vector3(1, transform.localScale.y, 1);
                if (hasJetpack)
                {
                    var jetpack = GetComponentInChildren<ParticleSystem>();
                    var currentRot = jetpack.transform.rotation.eulerAngles;
                    // The jetpack's Y rotation is set to -90 when facing right and 90 when facing
                    // left, and its X and Z are kept.
                    jetpack.transform.rotation = Quaternion.Euler(new Vector3(currentRot.x, -90.0f, currentRot.z));
                }
                break;

            case facing.Left:
                transform.localScale = new Vector3(-1, transform.localScale.y, 1);

                if (hasJetpack)
                {
                    var jetpack = GetComponentInChildren<ParticleSystem>();
                    var currentRot = jetpack.transform.rotation.eulerAngles;
                    jetpack.transform.rotation = Quaternion.Euler(new Vector3(currentRot.x, 90.0f, currentRot.z));
                }
                break;
        }

        // The cannon's aim is mirrored when it points away from the side the trooper now faces.
        Cannon cannon = GetComponentInChildren<Cannon>();
        // For example, an offset of 30 while facing left gives a negative product and becomes 150.
        if (Mathf.Cos(cannon.angleOffset * Mathf.Deg2Rad) * transform.localScale.x < 0) cannon.angleOffset = 180 - cannon.angleOffset;
    }

    void Update()
    {
        if (hasJetpack)
        {
            return;
        }

        // Since the lower bound equals deltaTime, the result is deltaTime capped at
        // maximumDeltaTime.
        float delta = Mathf.Clamp(Time.deltaTime, Time.deltaTime, Time.maximumDeltaTime);

        velocity = controller.velocity;
        // Lerping by delta × 10 removes horizontal speed quickly. At 60 fps, each frame keeps
        // about five sixths of it.
        velocity.x = Mathf.Lerp(velocity.x, 0, delta * DAMPING);
        velocity.y += Global.Instance.Gravity * delta;
        // Vertical speed stays between Global.Instance.gravity and 0, so the trooper never moves upward,
        // and knockback is added after this clamp.
        velocity.y = Mathf.Clamp(velocity.y, Global.Instance.gravity, 0);

        if (knockbackForce.HasValue)
        {
            // Half of the queued force is added once and then cleared. For example, the 25 from a
            // 1-damage hit becomes 12.5.
            velocity = velocity + (knockbackForce.Value * 0.5f);
            knockbackForce = null;
        }

        controller.move(velocity * delta);

        // The animation only reflects whether the trooper is on the ground: Fall in the air, Stand
        // on the ground.
        if (!controller.isGrounded)
        {
            animator.Play("Fall");
        }
        else
        {
            animator.Play("Stand");
        }
    }

 	void OnBecameInvisible()
 	{
 		visible = false;
 	}

 	void OnBecameVisible()
 	{
 		visible = true;

         // Shooting is started only if it is not already running, so coming back into view does
         // not restart it.
         if (!GetComponentInChildren<Cannon>().Shooting)
         {
             GetComponentInChildren<Cannon>().StartShooting();
         }
 	}

}
