using UnityEngine;
using System.Collections;

/** @class Enemy_Jumper
  *  @brief Juvenile Spiders (Shoot/Stow/Jump) [DIFF: easy/ -20%/ -10%/ none/ -10%/]
  *  These will attack the player at every opportunity. They have very low health.
  */
public class Enemy_Jumper : Enemy_Base {
	private bool triggered = false;
	private bool grounded;
	private float velocityMultiplier = 1f;
	
	/// Sets health for Jumpers, and the difficulty-specific velocity multiplier
	void Start() {
		// Health is set before base.Start runs.
		health = 2.0f;
		base.Start();
		switch ( StateManager.Instance.DifficultyLevel ) {
		case StateManager.Difficulty.Easy:
			velocityMultiplier = 0.8f;
			break;
		case StateManager.Difficulty.Normal:
			velocityMultiplier = 0.9f;
			break;
		case StateManager.Difficulty.Hard:
		case StateManager.Difficulty.HardcoreBadass:
			velocityMultiplier = 1f;
			break;
		}
	}
		
	/// Make sure we're in the right state (jumping or not)
	void Update() {
		if ( grounded ) {
			GetComponent<Animator>().Play( "Default" );
		} else {
			GetComponent<Animator>().Play( "Jump" );
		}
	}
		
	/// Monitors position in relation to the player and jumps
	IEnumerator SwarmPlayer() {
		while ( true ) {
			// Jumps only when grounded, except the first jump, which fires before triggered is
			// set.
			if ( grounded || !triggered ) {
				if ( player != null ) {
					Vector2 dir = Vector2.up;
					// The horizontal part is clamped to ±1 against an up of 1, so after
					// normalizing the jump is never flatter than 45 degrees.
					dir.x = Mathf.Clamp( player.transform.position.x - transform.position.x, -1, 1 );
					dir.Normalize();
					if ( !triggered )
						triggered = true;
					// Force is 1000 to 1500 scaled by difficulty (Easy 800 to 1200), then doubled.
					dir *= Random.Range( 1000*velocityMultiplier, 1500*velocityMultiplier );
					GetComponent<Rigidbody2D>().AddForce( dir * 2 );
					GetComponent<AudioSource>().Play();
				}
			}
			// Jump attempts come every 1.3 to 1.7 seconds.
			yield return new WaitForSeconds( 1.5f + Random.Range( -0.2f, 0.2f ) ); 
		}
	}
		
	/// Calls the coroutine to manage jumping towards the player
	void OnBecameVisible() {
		if ( !triggered ) {
			StartCoroutine( "SwarmPlayer" );
			triggered = true;
		}
	}

	/// Empty
	void OnBecameInvisible() {
	}
		
	/// On hitting the ground, convey that info
	void OnCollisionEnter2D( Collision2D other ) {
		if ( other.gameObject.layer == LayerMask.NameToLayer( "Ground" ) ||
		    other.gameObject.layer == LayerMask.NameToLayer( "OnewayPlatform" ) ||
		    other.gameObject.layer == LayerMask.NameToLayer( "MovingPlatform" ) ) {
			grounded = true;
		}
	}

	/// On leaving the ground, convey that info
	void OnCollisionExit2D( Collision2D other ) {
		if ( other.gameObject.layer == LayerMask.NameToLayer( "Ground" ) ||
		    other.gameObject.layer == LayerMask.NameToLayer( "OnewayPlatform" ) ||
		    other.gameObject.layer == LayerMask.NameToLayer( "MovingPlatform" ) ) {
			grounded = false;
		}
	}
}
