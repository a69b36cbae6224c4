/*
 * Weapon that repeats every 0.1 seconds while held, dealing 0.75 projectile damage.
 */
using UnityEngine;

public class Flamethrower : Weapon {

    public Flamethrower() : base() {
        baseRateOfFire = 0.1f;
        baseCoolDown = 0.25f;
        projectileDamage = 0.75f;

        Init();
    }
}
