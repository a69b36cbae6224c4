/*
 * Charge-and-release weapon: while the trigger is held, Update raises projectileDamage from 0.2
 * toward 6 at 5 per second, and releasing fires once only if the charge passed 1. Scale always
 * tracks half the damage, and both reset to base on every press and release.
 */
using UnityEngine;

public class LaserGun : Weapon {

    static readonly float BASE_DAMAGE = 0.2f;

    static readonly float CHARGE_RATE = 5f;
    public static readonly float MAX_CHARGE = 6f;
    static readonly float MIN_SHOOT_CHARGE = 1f;

    public LaserGun() : base() {
        baseCoolDown = 0.175f;
        projectileDamage = BASE_DAMAGE;
        projectileScale = projectileDamage/2f;

        Init();
    }

    /// <summary>
    /// Replaces the base timer loop, so holding never fires automatically; after 0.5 s held, damage
    /// is 0.2 + 2.5 = 2.7 and scale 1.35.
    /// </summary>
    public override void Update(float deltaTime) {
        // Charge up laser
        if (isTriggerDown) {
            if (projectileDamage < MAX_CHARGE) {
                projectileDamage += CHARGE_RATE * deltaTime;
            } else {
                projectileDamage = MAX_CHARGE;
            }
        }

        projectileScale = projectileDamage/2f;
    }

    public override void SetTriggerState(bool triggerDown) {
        if (triggerDown) {
            projectileDamage = BASE_DAMAGE;
            projectileScale = projectileDamage/2f;

        } else {
            // The charge must exceed 1, about 0.16 s of holding; handlers run before the reset, so
            // they see the charged damage.
            if (projectileDamage > MIN_SHOOT_CHARGE) {
                OnShootDelegate();
            }

            projectileDamage = BASE_DAMAGE;
            projectileScale = projectileDamage/2f;
        }

        isTriggerDown = triggerDown;
    }
}
