/*
 * Weapon with default damage, repeating every 0.375 seconds while held, 0.175-second press
 * cooldown.
 */
using UnityEngine;

public class Pistol : Weapon {
    public Pistol() : base() {
        baseRateOfFire = 0.375f;
        baseCoolDown = 0.175f;

        Init();
    }

}
