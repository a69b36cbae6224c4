/*
 * Dog that starts running and plays its sound the first time it is seen. It moves through a
 * CharacterController2D, easing toward runVel under gravity and taking full queued knockback.
 * After that first sighting, leaving the screen destroys it.
 */
using UnityEngine;

[RequireComponent(typeof(CharacterController2D), typeof(Animator), typeof(AudioSource))]
public class Enemy_Dog : Enemy_Base
{
    const float DAMPING = 10.0f;
    CharacterController2D controller;

    public float runVel = -20.0f;

    bool triggered = false;

    public Enemy_Dog()
    {
        health = 6.0f;
    }

    public void Awake()
    {
        base.Awake();

        controller = GetComponent<CharacterController2D>();
    }

    void Update() 
    {
        if (!triggered) return;

        float delta = Mathf.Clamp(Time.deltaTime, Time.deltaTime, Time.maximumDeltaTime);

        Vector2 velocity = controller.velocity;
        // Horizontal speed closes about a sixth of the gap to runVel per frame at 60 fps. runVel
        // defaults to -20, which is leftward.
        velocity.x = Mathf.Lerp(velocity.x, runVel, delta * DAMPING);
        velocity.y += Global.Instance.Gravity * delta;

        if (knockbackForce.HasValue)
        {
            // Knockback is applied at full strength, unlike the cannon trooper's half.
            velocity = velocity + knockbackForce.Value;
            knockbackForce = null;
        }

        controller.move(velocity * delta);
    }

    void OnBecameVisible()
    {
        if (!triggered)
        {
            GetComponent<AudioSource>().Play();
            triggered = true;
        }
    }

    void OnBecameInvisible()
    {
        // The dog is destroyed only once it has been seen, so one placed off screen waits for its
        // first appearance.
        if (triggered)
        {
            Destroy(gameObject);
        }
    }
}
