/*
 * Weapon firing every 0.15 seconds while held, with 0.8 damage and scale.
 */
using UnityEngine;

public class MachineGun : Weapon {

    public MachineGun() : base() {
        baseRateOfFire = 0.15f;
        baseCoolDown = 0.05f;
        burstRate = 0.1f;
        // With BurstMode on, Weapon uses 0.45 s between automatic shots and a 0.2 s cooldown
        // instead.
        burstRateOfFire = 0.45f;
        burstCoolDown = 0.2f;
        burstCount = 3;
        allowBurstMode = true;

        projectileDamage = 0.8f;
        projectileScale = 0.8f;

        Init();
    }
}
