using UnityEngine;

/// <summary>
/// Spins its object about the z axis while enabled; a negative speed turns it the other way.
/// </summary>
public class ConstantRotation : MonoBehaviour {
	public float degreesPerSecond;

	void Update() {
		transform.Rotate(new Vector3(0, 0, degreesPerSecond * Time.deltaTime));
	}
}
