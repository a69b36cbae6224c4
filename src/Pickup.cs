using UnityEngine;

/// <summary>
/// A collectable: the first living player to touch its trigger gets it through the player's arm,
/// and the pickup is removed.
/// </summary>
public class Pickup : MonoBehaviour {
	// The order matches the HUD's weapon sprite arrays, which are indexed by it.
	public enum PickupType {Pistol, MachineGun, SpreadGun, LaserGun, Flamethrower, Shield, Whiskey, Health}

	public PickupType pickupType;
	// Shield seconds for Shield, health for Health; unused by the others.
	public float value;

	private bool taken;

	void OnTriggerEnter2D(Collider2D other) {
		if (taken || !other.CompareTag("Player")) {
			return;
		}
		Player player = other.GetComponent<Player>();
		if (player == null || player.Dying) {
			return;
		}
		PlayerArm arm = player.GetComponentInChildren<PlayerArm>();
		if (arm == null) {
			return;
		}
		taken = true;
		arm.GivePickup(this);
		Destroy(gameObject);
	}
}
