using UnityEngine;

/// <summary>
/// Slows players, gun troopers and physics objects that enter the trigger, and freezes pickups.
/// Gore is frozen too while stopGrenades is set.
/// </summary>
public class Quicksand : MonoBehaviour {

	public float movementScale = 0.1f;
	public bool stopGrenades = true;	// Completely stop grenades instead of treating them like physics objects

	void OnTriggerEnter2D(Collider2D other) {
		if (other.gameObject.CompareTag("Player")) {
			if (other.GetComponent<Player>() != null) {
				// movementScale is set on entry only, and nothing here restores it on exit.
				other.GetComponent<Player>().movementScale = movementScale;

				CharacterController2D cc = other.GetComponent<CharacterController2D>();
				// Dropping vertical speed stops a falling body from sinking straight through at
				// full speed.
				cc.velocity = new Vector2(cc.velocity.x, 0.0f);	// Remove any velocity on the y axis
			}
		}

		if (other.gameObject.CompareTag("Enemy")) {
			if (Debug.isDebugBuild)
				Debug.Log("Enemy entered quicksand");

			Enemy_GunTrooper gunTrooper = other.gameObject.GetComponent<Enemy_GunTrooper>();
			if (gunTrooper != null) {
				CharacterController2D cc = other.gameObject.GetComponent<CharacterController2D>();
				cc.velocity = new Vector2(cc.velocity.x, 0.0f);	// Remove any velocity on the y axis
				gunTrooper.movementScale = movementScale;
			}

			// Special case for grenades, since they dig themselves in and stay still
			BatEgg batEgg = other.gameObject.GetComponent<BatEgg>();

			// Every other Enemy-tagged body, including gun troopers, gets lowered gravity and
			// drag. GetComponent must find a Rigidbody2D on each one.
			if (batEgg != null && stopGrenades) {
				Rigidbody2D rb = other.GetComponent<Rigidbody2D>();

				rb.isKinematic = true;
			} else {
				Rigidbody2D rb = other.GetComponent<Rigidbody2D>();
				rb.gravityScale = movementScale;
				rb.drag = 1f;
			}
		}

		// Gore is handled by layer, not tag, so objects with both match the earlier branches as
		// well.
		if (other.gameObject.layer == LayerMask.NameToLayer("Gore")) {
			if (stopGrenades) {
				Rigidbody2D rb = other.GetComponent<Rigidbody2D>();
				rb.isKinematic = true;
			} else {
				Rigidbody2D rb = other.GetComponent<Rigidbody2D>();
				rb.gravityScale = movementScale;
				rb.drag = 1f;
			}
		}

		if (other.gameObject.layer == LayerMask.NameToLayer("Pickups")) {
			if (Debug.isDebugBuild)
				Debug.Log("Pickup entered quicksand");

			Rigidbody2D rb = other.GetComponent<Rigidbody2D>();

			// A kinematic pickup stays put and is no longer moved by gravity or collisions.
			rb.isKinematic = true;

		}
	}

}
