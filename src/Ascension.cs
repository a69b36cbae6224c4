using UnityEngine;

/// <summary>
/// This script slowly darkens the game as the player reaches the top of the level.
/// Both the spotlight and camera needs to follow the player for this look good.
/// </summary>
public class Ascension : MonoBehaviour {
	public Transform cameraTarget;
	public float startY = -780f;
	public float endY = -315f;
	public float midValue = 0.2f;
	public float finalValue = 0.9f;

	float midPoint;
	float initialValue;
	float initialGravity;

	// Use this for initialization
	void Start () {
		initialValue = RenderSettings.ambientLight.r;
		initialGravity = Physics2D.gravity.y;	// We'll presume it's on the y-axis

		// The height halfway between startY and endY.
		midPoint = (startY + endY) / 2f;
	}
	
	// Update is called once per frame
	void Update () {
		float step = 0.0f;
		float newGravity = 0.0f;

		// Below midPoint, light fades from its starting level to midValue and gravity eases to
		// zero. Above it, light goes to finalValue and gravity flips to the opposite sign.
		if (cameraTarget.position.y < midPoint) {
			// The fraction is not clamped here, but Mathf.Lerp clamps it to 0..1, so positions
			// outside the range hold the end values.
			step = (cameraTarget.position.y - startY) / (midPoint - startY);
			step = Mathf.Lerp(initialValue, midValue, step);

			newGravity = (cameraTarget.position.y - startY) / (midPoint - startY);
			newGravity = Mathf.Lerp(initialGravity, 0f, newGravity);
		} else {
			step = (cameraTarget.position.y - midPoint) / (endY - midPoint);
			step = Mathf.Lerp(midValue, finalValue, step);

			newGravity = (cameraTarget.position.y - midPoint) / (endY - midPoint);
			newGravity = Mathf.Lerp(0f, -initialGravity, newGravity);
		}

		Color c = new Color(step, step, step);

		RenderSettings.ambientLight = c;

		// This might make for some odd looking applications, if you want to use this, make this conditional
		Physics2D.gravity = new Vector2(Physics2D.gravity.x, newGravity);

		// Assigning the Vector2 sets z to 0 on 3D physics gravity.
		Physics.gravity = new Vector2(Physics.gravity.x, newGravity);
	}
}
