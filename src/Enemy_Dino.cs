/*
 * Dino head that bobs on a sine wave about its starting height, turns toward the nearest player
 * when that player is to its left, and keeps a chain of balls spaced between head and body. Its
 * Cannon is started in Start. A repeating growl loop enables ConstantVelocity for the length of
 * the growl, then pauses for 6 seconds. On death the balls are handed over to physics.
 */
using UnityEngine;
using System.Collections;

public class Enemy_Dino : Enemy_Base
{
    float time;
    Vector3 startingPos;

    [Header("Audio")]
    public AudioClip growlClip;

    [Header("References")]
    public GameObject body;
    public Cannon cannon;
    public GameObject[] dinoBalls;

    [Header("Behaviour")]
    public float yCoeff = 10.0f;
    public float startingHealth = 5.0f;

    void Start()
    {
        health = startingHealth;
        base.Start();
        startingPos = transform.position;

        cannon.enabled = true;
        cannon.StartShooting();

        StartCoroutine(DoAngry());
    }

    IEnumerator DoAngry()
    {
        GetComponent<ConstantVelocity>().triggered = true;
        AudioHelper.PlayClipAt(growlClip, transform.position);

        yield return new WaitForSeconds(growlClip.length);
        GetComponent<ConstantVelocity>().triggered = false;
        yield return new WaitForSeconds(6.0f);

        StartCoroutine(DoAngry());
    }

    void Update()
    {
        float turnVelocity = 0f;
        float targetAngle = 180.0f;

        Player p = Global.Instance.GetClosestPlayer(transform.position);
        if (p != null)
        {
            // Only players to the left are tracked. Otherwise the target stays 180, which gives a
            // rotation of 0 below.
            if (p.transform.position.x < transform.position.x)
            {
                var deltaPos = p.transform.position - transform.position;
                // For example, a player straight to the left gives 180, so the rotation passed on
                // is 0.
                targetAngle = Mathf.Atan2(deltaPos.y, deltaPos.x) * Mathf.Rad2Deg;
            }
        }

        // turnVelocity is reset to zero every frame, so the smoothing never builds up speed from one
        // frame to the next.
        float angle = Mathf.SmoothDampAngle(transform.rotation.eulerAngles.z, targetAngle - 180.0f, ref turnVelocity, 0.25f);

        transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);

        Vector2 pos = transform.position;
        // Height is set absolutely, so the dino swings yCoeff above and below its starting height.
        pos.y = startingPos.y + Mathf.Sin(time) * yCoeff;
        transform.position = pos;
        time += Time.deltaTime;

        PositionBalls();
    }

    protected override void DeathEvent()
    {
        foreach (var ball in dinoBalls)
        {
            ball.GetComponent<Rigidbody2D>().isKinematic = false;
        }
    }

    void PositionBalls()
    {
        Vector2 head = transform.position;
        Vector2 end = body.transform.position;
        for (int i = 0; i < dinoBalls.Length; i++)
        {
            // Balls sit at i/n along the head-to-body line, so the first sits on the head and none
            // on the body. For example, 4 balls sit at 0, 0.25, 0.5 and 0.75.
            Vector2 newPos = Vector2.Lerp(head, end, i / (float)dinoBalls.Length);
            dinoBalls[i].transform.position = newPos;
        }
    }
}
