using UnityEngine;

/// <summary>
/// A vessel for enemies that uses a cosine to smooth it's trajectory.
/// </summary>
public class Enemy_Ship : Enemy_Base {
	
	private bool visible;
	private float time;
	public float yCoeff = 1;
	public float xVel = -5;
	
	/// Just sets some internal variables
	public Enemy_Ship() {
		health = 4;
	}
	
	/// Move along a cosine curve while visible
	void Update() {
		if ( !visible )
			return;
		Vector2 pos = transform.position;
		pos.x += xVel * Time.deltaTime;
		// Adding cos(time) times deltaTime integrates to sin(time), so the ship weaves with
		// amplitude yCoeff about its start height.
		pos.y += Mathf.Cos( time ) * yCoeff * Time.deltaTime;
		transform.position = pos;
		time += Time.deltaTime;
	}
	
	/// Tell the Armament Controller that we need to shoot
	void OnBecameVisible() {
		if ( !visible ) {
			// Shooting starts only on the first sighting, since visible is never cleared.
			BroadcastMessage( "StartShooting", SendMessageOptions.DontRequireReceiver );
			GetComponent<AudioSource>().Play();
		}
		visible = true;
	}
	
	/// Is a null method
	void OnBecameInvisible() {
	}
}
