using UnityEngine;

/// <summary>
/// The main camera's follower: it eases toward the Target when one is set (a boss arena), and
/// otherwise toward the average position of the living players, keeping its own z. Shake adds a
/// random offset that dies away.
/// </summary>
public class CameraFollow : MonoBehaviour, ICameraFollow {
	// Fraction of the remaining distance closed per second.
	public float followSpeed = 5f;
	// World units of offset per unit of shake intensity.
	public float shakeScale = 0.2f;
	// Shake intensity lost per second.
	public float shakeDecay = 5f;

	private Transform target;
	private Vector3 velocity;
	private Vector3 followPosition;
	private float shake;

	public Vector3 Velocity {
		get { return velocity; }
	}

	public Transform Target {
		get { return target; }
		set { target = value; }
	}

	/// <summary>
	/// A stronger shake replaces a weaker one still running.
	/// </summary>
	public void Shake(float intensity) {
		if (intensity > shake) {
			shake = intensity;
		}
	}

	void Start() {
		followPosition = transform.position;
	}

	void Update() {
		float dt = Time.deltaTime;
		Vector3 goal = followPosition;
		if (target) {
			goal = target.position;
		} else if (Global.Instance && Global.Instance.players != null) {
			Player[] players = Global.Instance.GetActivePlayers(true);
			if (players.Length > 0) {
				Vector3 sum = Vector3.zero;
				foreach (Player p in players) {
					sum += p.transform.position;
				}
				goal = sum * (1f / players.Length);
			}
		}
		goal.z = followPosition.z;

		Vector3 last = followPosition;
		followPosition = followPosition + (goal - followPosition) * Mathf.Clamp(followSpeed * dt, 0f, 1f);
		velocity = dt > 0 ? (followPosition - last) * (1f / dt) : Vector3.zero;

		Vector3 shakeOffset = Vector3.zero;
		if (shake > 0) {
			shakeOffset = Random.insideUnitCircle * (shake * shakeScale);
			shake = Mathf.Clamp(shake - shakeDecay * dt, 0f, Mathf.Infinity);
		}
		transform.position = followPosition + shakeOffset;
	}
}
