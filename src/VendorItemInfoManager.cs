/*
 * Builds display and price data for shop items from a key, creating a new VendorItemInfo on every
 * call. Keys must match the cases in Vendor.Buy, which applies the effect; this class only
 * supplies the name, description and price shown in the dialog and charged on purchase.
 */
using UnityEngine;

class VendorItemInfoManager {

    public static VendorItemInfo GetItemInfo(string itemKey) {
        // Each case repeats its key as the record's itemKey, so both strings must stay equal.
        switch (itemKey) {
            case "MachineGun":
                return new VendorItemInfo("MachineGun", "Machine Gun", "Standard military issue machine gun. High rate of fire, low cool-down.", 5);
            case "LaserGun":
                return new VendorItemInfo("LaserGun", "Laser Gun", "Impress your friends or terrify your enemies with 5000 watts of directed energy.", 5);
            case "Flamethrower":
                return new VendorItemInfo("Flamethrower", "Flamethrower", "Very high rate of fire but short range.", 5);
            case "SpreadGun":
                return new VendorItemInfo("SpreadGun", "Spread Gun", "Fires a spread of 5 projectiles, very retro-chic.", 75);
            case "RateOfFire":
                // The 5% step and 50% cap in this text match Vendor.Buy's handling of rateOfFire;
                // changing one side leaves the other stale.
                return new VendorItemInfo("RateOfFire", "Pistol Rate of Fire Increase", "Permanently increase automatic rate of fire for pistol by 5% (up to a maximum of 50%)", 10);
            case "Cooldown":
                return new VendorItemInfo("Cooldown", "Pistol Cooldown Decrease", "Permanently decrease cool-down for pistol by 5% (up to a maximum of 50%)", 10);
            case "FlamethrowerRange":
                // 10% and 50% here correspond to Buy adding 0.1 to the multiplier while it is
                // below 1.5.
                return new VendorItemInfo("FlamethrowerRange", "Flamethrower Range", "Permanently increase range of flamethrower by 10% (up to a maximum of 50%)", 15);
            case "MachineGunBurst":
                return new VendorItemInfo("MachineGunBurst", "Machine Gun Burst Mode", "Unlocks machine gun burst mode", 30);
            case "WaveSpread":
                return new VendorItemInfo("WaveSpread", "Wave Spread", "Unlocks wave mode for spread gun, maximizes probability of hitting", 40);
            case "PiercingLaser":
                return new VendorItemInfo("PiercingLaser", "Piercing Laser", "Laser pierces enemies (and shields!) to perform an additional 10% damage", 40);
            case "Shield":
                return new VendorItemInfo("Shield", "Shield", "A traditional plasma-based deflector shield (1 second)", 10);
            case "Shield3":
                // Priced at 25 against 30 for three singles; Whiskey2 likewise costs 25 against 30
                // for two.
                return new VendorItemInfo("Shield3", "Shield 3-pack", "A traditional plasma-based deflector shield (3 seconds)", 25);
            case "Whiskey":
                return new VendorItemInfo("Whiskey", "Whiskey", "Slows time and increases damage at the expense of mental clarity (press B to activate)", 15);
            case "Whiskey2":
                return new VendorItemInfo("Whiskey2", "Whiskey 2-pack", "Slows time and increases damage at the expense of mental clarity (press B to activate)", 25);
            case "WeaponShield":
                return new VendorItemInfo("WeaponShield", "Weapon Shield", "Protect your investment. Retain your special weapon on death (automatic one-time use).", 25);
            case "1UP":
                return new VendorItemInfo("1UP", "1UP", "Does what it says on the tin.", 74);
            // Unknown keys return null, which leaves VendorItem's itemInfo null.
            default:
                return null;
        }
    }

}
