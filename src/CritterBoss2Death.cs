using UnityEngine;

/// <summary>
/// Scatters the six body parts once when spawned: each gets a push of force and a random spin in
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
		leftLeg.AddForce((Vector2.left + Vector2.down) * force);
		rightLeg.AddForce((Vector2.right+ Vector2.down) * force);
		leftArm.AddForce((Vector2.left + Vector2.up) * force);
		rightArm.AddForce((Vector2.right+ Vector2.up) * force);
		head.AddForce((Vector2.up) * force);
		torso.AddForce((Vector2.down) * force);

		leftLeg.AddTorque(Random.Range(torqueMin, torqueMax));
		rightLeg.AddTorque(Random.Range(torqueMin, torqueMax));
		leftArm.AddTorque(Random.Range(torqueMin, torqueMax));
		rightArm.AddTorque(Random.Range(torqueMin, torqueMax));
		head.AddTorque(Random.Range(torqueMin, torqueMax));
		torso.AddTorque(Random.Range(torqueMin, torqueMax));
	}

}
