/*
 * Starts moving and shooting once, on first becoming visible; health is seeded from
 * startingHealth, and startingHealth then takes whatever health base.Start leaves.
 */
using UnityEngine;

[RequireComponent(typeof(ConstantVelocity))]
public class Enemy_Chopper : Enemy_Base {
    public Cannon cannon;
    public float startingHealth = 25;

    bool triggered = false;

    void Start() {
        health = startingHealth;
        base.Start();
        startingHealth = health;
    }

    void OnBecameVisible() {
        if (!triggered) {
            ConstantVelocity cv = GetComponent<ConstantVelocity>();
            cv.triggered = true;
            cannon.StartShooting();
            triggered = true;
        }
    }
}
