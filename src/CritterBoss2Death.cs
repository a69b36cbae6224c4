using UnityEngine;

/// <summary>
/// Scatters the six body parts once when spawned: each gets a fixed push and a random spin in
/// [torqueMin, torqueMax].
/// </summary>
public class CritterBoss2Death : MonoBehaviour {

	public Rigidbody2D leftLeg;
	public Rigidbody2D rightLeg;
	public Rigidbody2D leftArm;
	public Rigidbody2D rightArm;
	public Rigidbody2D head;
	public Rigidbody2D torso;

	public float force = 10;
	public float torqueMin = -360f;
	public float torqueMax = 360f;

	void Start () {
		// The hard-coded 10 is used here, not the force field, so changing force has no effect.
		leftLeg.AddForce((Vector2.left + Vector2.down) * 10);
		rightLeg.AddForce((Vector2.right+ Vector2.down) * 10);
		leftArm.AddForce((Vector2.left + Vector2.up) * 10);
		rightArm.AddForce((Vector2.right+ Vector2.up) * 10);
		head.AddForce((Vector2.up) * 10);
		torso.AddForce((Vector2.down) * 10);

		leftLeg.AddTorque(Random.Range(torqueMin, torqueMax));
		rightLeg.AddTorque(Random.Range(torqueMin, torqueMax));
		leftArm.AddTorque(Random.Range(torqueMin, torqueMax));
		rightArm.AddTorque(Random.Range(torqueMin, torqueMax));
		head.AddTorque(Random.Range(torqueMin, torqueMax));
		torso.AddTorque(Random.Range(torqueMin, torqueMax));
	}

}
