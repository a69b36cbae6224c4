using UnityEngine;

/// <summary>
/// Class for the Turret enemies.
/// </summary>
public class Enemy_Turret : Enemy_Base {
	
	public bool locked = false;
	protected bool triggered = false;
	public float targetingSpeed = 1f;
	public float startingHealth = 20f;
	float turnVelocity = 0f;
	
	/// Just sets up the internal variables
	public Enemy_Turret() {
	}
	
	/// Sets the starting health
	public void Awake() {
		// Health is taken from startingHealth before base.Awake runs.
		health = startingHealth;
		base.Awake();
	}

	/// Constantly checks to see if there's a player to target
	public void Update() {
		if ( triggered ) {
			// Finding the closest player then rotating to face it
			Player closestPlayer = Global.Instance.GetClosestPlayer( transform.position );
			if ( closestPlayer != null && !locked ) {
				Vector3 targetDir = closestPlayer.transform.position - transform.position;
				float targetAngle = Mathf.Atan2( targetDir.y, targetDir.x ) * Mathf.Rad2Deg;
				// The -90 makes the turret's up axis point at the player; speedMultiplier divides
				// the smoothing time, so a bigger multiplier turns faster.
				float angle = Mathf.SmoothDampAngle( transform.rotation.eulerAngles.z, targetAngle - 90.0f, ref turnVelocity, targetingSpeed/speedMultiplier );
				transform.rotation = Quaternion.AngleAxis( angle, Vector3.forward);
			
				// When the turret turns fast enough, play the servo sound if it's not already playing.
				if ( Mathf.Abs(turnVelocity) > 10 && !GetComponent<AudioSource>().isPlaying ) {
					GetComponent<AudioSource>().Play();
				}
			}
		}
	}
	
	/// To trigger the coroutine works to make the turret fire its projectiles
	void OnBecameVisible() {
		if ( !triggered ) {
			BroadcastMessage( "StartShooting", SendMessageOptions.DontRequireReceiver );
			triggered = true;
		}
	}
}
