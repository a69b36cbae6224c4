using UnityEngine;
using InControl;

/// <summary>
/// Per-player run state kept between scenes by StateManager. A new record is inactive, with
/// its input, level stats and session stats ready to write to.
/// </summary>
public class PlayerAttributes {
	public class PlayerInput {
		public InputType inputType;
		// The gamepad bound to this player; null means keyboard and mouse or any device.
		public InputDevice inputDevice;
	}

	public bool active;
	public int lives;
	public int score;
	public int coins;
	public int whiskey;
	public float shields;
	public float health;
	public Badass badass;
	public Color color = Color.white;
	public Weapon currWeapon;
	public bool weaponShield;
	public bool obtainedLeetLife;

	// Vendor upgrades. Rate of fire and cooldown are percent reductions (0 to 50).
	public float rateOfFire;
	public float coolDown;
	public float flamethrowerSpeedMultiplier = 1f;
	public bool machineGunBurstMode;
	public bool waveSpread;
	public bool piercingLaser;

	public PlayerInput input = new PlayerInput();
	public PlayerStats levelStats = new PlayerStats();
	public PlayerStats sessionStats = new PlayerStats();
}
