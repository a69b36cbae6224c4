using UnityEngine;

[RequireComponent (typeof (ParticleSystem), typeof (CircleCollider2D))]

/// <summary>
/// Explosion.
/// </summary>
public class Explosion : MonoBehaviour {
	bool complete;
	Light _light;
	public float rate = 4f;
	float direction = 1;
	CircleCollider2D _collider;
	public float scaleCollider = 1f;

	void Awake() {
		_light = GetComponentInChildren<Light>();
		_collider = GetComponent<CircleCollider2D>();
	}
	
	
	// Use this for initialization
	void Start() {
		// Shake the camera if the explosion's on screen
		GameObject mainCam = GameObject.FindWithTag( "MainCamera" );
		if ( mainCam != null && mainCam.GetComponent( typeof( ICameraFollow ) ) ) {
			Vector3 viewPos = mainCam.GetComponent<Camera>().WorldToViewportPoint( transform.position );
			// Shakes and rumbles only if the explosion lies inside the camera viewport (0 to 1 on
			// both axes).
			if ( viewPos.x >= 0 && viewPos.x <= 1 && viewPos.y >= 0 && viewPos.y <= 1 ) {
				( mainCam.GetComponent( typeof( ICameraFollow ) ) as ICameraFollow ).Shake( 2f );
				Global.Instance.Rumble();
			}
		}
	}
	
	// Update is called once per frame
	void Update() {
		if ( complete )
			return;
		// Increment light
		_light.intensity += rate * direction * Time.deltaTime;
		// Exact float compares: the intensity must land exactly on 8 or 0, as the light
		// component's own clamping allows.
		if ( _light.intensity == 8 ) {
			direction = -1;
		}
		
		if ( direction == -1 ) {
			// Turning the collider off once fading begins means damage is dealt only while the
			// light grows.
			_collider.enabled = false;
		}
		
		// When the light becomes decremented all the way back to 0, mark the explosion complete
		if ( _light.intensity == 0 && direction == -1 ) {
			complete = true;
		}
		// Set explosion size
		if ( ( CircleCollider2D )GetComponent<Collider2D>() != null ) {
			// The radius follows the light: intensity 8 with scale 1 gives a radius of 3.2.
			_collider.radius = _light.intensity / 2.5f * scaleCollider;
		}
	}

}
