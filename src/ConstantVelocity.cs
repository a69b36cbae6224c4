using UnityEngine;

/// <summary>
/// Moves its object by velocity × scale per second while triggered; used by enemies and
/// auto-scrolling levels.
/// </summary>
public class ConstantVelocity : MonoBehaviour {
	public Vector3 velocity;
	public bool triggered;
	public float scale = 1f;

	void Update() {
		if (triggered) {
			transform.position += velocity * (scale * Time.deltaTime);
		}
	}

	/// <summary>
	/// Stops for good: the velocity is cleared, so triggering again does not move it.
	/// </summary>
	public void Stop() {
		triggered = false;
		velocity = Vector3.zero;
	}
}
