/*
 * Weapon with pistol timing, 0.75 damage and scale, and a 1.333 speed multiplier.
 */
using UnityEngine;

public class SpreadGun : Weapon {
    public SpreadGun() {
        baseRateOfFire = 0.375f;
        baseCoolDown = 0.175f;

        projectileDamage = 0.75f;
        projectileScale = 0.75f;

        speedMultiplier = 1.333f;

        Init();
    }
}
