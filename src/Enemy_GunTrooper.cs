using UnityEngine;
using System.Collections;

/** @class Enemy_GunTrooper
  * @brief Class managing the soldier enemies.
  * 
  * These enemies are more standard and move around a lot more.
  */
[RequireComponent (typeof(Animator))]
public class Enemy_GunTrooper : Enemy_Base {
	public enum TrooperState 
	{
		Stationary,
		Walking,
		Shooting
	};
	
	private const float DAMPING = 10f;
	
	public int shotCount = 1;
	public float shotDelay = 0.2f;
	public float walkVel = 0;
	public float initialDelay = 0.5f;
	public float targetingSpeed = 0.25f;
	public float targetFrequency = 2.5f;
	public float movementScale = 1f;
	public GameObject projectile;
	public float maxFallDistance = 10f;
	public bool target = false;
	public bool hasJetpack = false;
	public AudioClip trishotClip;	
	public AudioClip reloadClip;
	public bool triShot = false;
	public bool ignoreDifficulty = false;
	
	private TrooperState state;
	private CharacterController2D controller;
	private float currWalkVel;
	private float changeDirectionDelay = 2f;
	private Vector2 velocity;

	private Transform barrel;
	private Transform arm;
	private bool visible = false;
	private bool triggered = false;
	private Transform groundCheck;
	private Animator animator;
	private float lastDirectionChangeTime;
	private int layerMask;
	
	bool wasGroundedLastFrame = false;

	/// Ensures the correct start values.
	public Enemy_GunTrooper() {
		// Field initializers run before this constructor, so walkVel is still its default 0 here
		// and this never sets Walking; the state is set again in OnBecameVisible.
		if ( walkVel != 0 ) state = TrooperState.Walking;
		health = 4;
	}
	/// <summary>
	/// Sets up internal references/variables and layer mask. If a subclass overrides and intends
	/// to call this method, it will needs call it first in its own override.
	/// </summary>
	public new void Awake() {
		base.Awake();
		controller = GetComponent( typeof( CharacterController2D ) ) as CharacterController2D;
		animator = GetComponent<Animator>();
		arm = transform.Find( "Arm" );
		// Barrel is looked up under Arm, so a prefab without an "Arm" child with a "Barrel" child
		// throws here.
		barrel = arm.Find( "Barrel" );
		
		// Ledge and wall linecasts hit only ground, one-way platforms and crates, so other enemies
		// and the player never make the trooper turn.
		layerMask = 1 << LayerMask.NameToLayer( "Ground" ) | 1 << LayerMask.NameToLayer( "OnewayPlatform" ) | 1 << LayerMask.NameToLayer("Crate");
	}

	/// <summary>
	/// Set needed vars on instantiation. If a subclass overrides and intends
	/// to call this method, it will needs call it first in its own override.
	/// </summary>
	void Start() {
		base.Start();
		if ( transform.localScale.x < 0f )
			facingDir = facing.Left;
		else
			facingDir = facing.Right;
		groundCheck = transform.FindChild("GroundCheck");
	}
	
	/// Changes the sprite and player direction.
	void ApplyDirectionChange() {
		switch(facingDir) {
		case facing.Right:
			currWalkVel = Mathf.Abs(currWalkVel);
			transform.localScale = new Vector3(1, transform.localScale.y, 1);
			break;
		case facing.Left:
			currWalkVel = Mathf.Abs(currWalkVel) * -1;
			transform.localScale = new Vector3(-1, transform.localScale.y, 1);
			break;
		}
	}
	
	/// Draws debug gizmos.
	void OnDrawGizmos() {
		if ( !groundCheck )
			return;
		Gizmos.DrawLine( groundCheck.position, (Vector2)transform.position + Vector2.left*1f );
		Gizmos.DrawLine( (Vector2)groundCheck.position + Vector2.up*4, (Vector2)groundCheck.position + Vector2.left*1f + Vector2.up*4f );
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update() {
		// Only if visible
		if ( !visible )
			return;
		// Check we actually have the needed values to make things not explode
		if ( !controller )
			return;
		
		// Finding delta time
		float delta = Mathf.Clamp( Time.deltaTime, Time.deltaTime, Time.maximumDeltaTime );
		
		// Handling animation changing behaviour
		if ( controller.isGrounded && wasGroundedLastFrame && state != TrooperState.Shooting ) {
			arm.rotation = Quaternion.AngleAxis( 0, Vector3.forward );
			if ( walkVel != 0 ) {
				animator.Play( "Walk" );
			} else {
				animator.Play( "Stand" );
			}
		}

		// Force and gravity//
		velocity = controller.velocity;
		
		// Horizontal Velocity//
		if ( state == TrooperState.Walking ) {
			// Lerping with delta * DAMPING eases toward the target speed: at 60 fps each frame
			// closes about 1/6 of the gap.
			velocity.x = Mathf.Lerp( velocity.x, currWalkVel * movementScale, delta * DAMPING );
		} else {
			velocity.x = Mathf.Lerp( velocity.x, 0, delta * DAMPING );
		}
		
		//Gravity//
		if ( !hasJetpack ) {
			velocity.y += Global.Instance.Gravity*movementScale*delta;
			// Keeps vertical speed between the gravity value and 0, so it never goes upward, which
			// also caps fall speed.
			velocity.y = Mathf.Clamp( velocity.y, Global.Instance.gravity, 0f);
		}
		
		// Recoil//
		if ( knockbackForce != null ) {
			// Knockback is applied once and cleared so it adds to one frame only.
			velocity += (Vector2)knockbackForce;
			knockbackForce = null;
		}

		// Move with the controller
		controller.move( velocity*delta );
		
		// Direction change in proper direction when walking and change direction code
		if ( Mathf.Abs( walkVel ) > 0 && groundCheck ) {
			RaycastHit2D groundHit = Physics2D.Linecast( (Vector2)groundCheck.position,
															(Vector2)groundCheck.position + Vector2.down*maxFallDistance,
															layerMask );
			// No ground within maxFallDistance below the check point means a ledge ahead; turning
			// only while grounded stops a mid-air trooper from flipping each frame.
			if ( groundHit.collider == null && controller.isGrounded ) {
				// Only turn around if we're touching solid ground
				// Hate me all you want. This is a giant if then else fucking tree.
				if ( facingDir == facing.Right ) { 
					arm.rotation = Quaternion.AngleAxis( 0, Vector3.forward );
					facingDir = facing.Left;
				} else {
					arm.rotation = Quaternion.AngleAxis( 0, Vector3.forward );
					facingDir = facing.Right;
				}
				lastDirectionChangeTime = Time.timeSinceLevelLoad;
				ApplyDirectionChange();
			} else {
				// Check to see if we're crashing into a wall, if so status quo
				Vector2 ahead = facingDir == facing.Right ? Vector2.right : Vector2.left;
				groundHit = Physics2D.Linecast( (Vector2)groundCheck.position,
												(Vector2)transform.position + ahead*1f,
												layerMask );
				RaycastHit2D wallHit = Physics2D.Linecast( (Vector2)groundCheck.position + Vector2.up*4,
														   (Vector2)groundCheck.position + ahead*1f + Vector2.up*4f,
														   layerMask );
				if ( groundHit.collider || wallHit.collider ) {
					if ( facingDir == facing.Right ) {
						facingDir = facing.Left;
						arm.rotation = Quaternion.AngleAxis( 0, Vector3.forward );
					} else {
						facingDir = facing.Right;
						arm.rotation = Quaternion.AngleAxis( 0, Vector3.forward );
					}
					lastDirectionChangeTime = Time.timeSinceLevelLoad;
					ApplyDirectionChange();
				}
			}
		}
		
		// Do final bit of animation handling
		if ( state != TrooperState.Shooting && !controller.isGrounded && !hasJetpack ) {
			animator.Play( "Fall" );
		}
		wasGroundedLastFrame = controller.isGrounded;
	}
	
	/// Changes the direction of the GunTrooper every changeDirectionDelay time.
	IEnumerator ChangeDirection() {
		while ( true ) {
			// Polls every half second; a turn toward the player needs changeDirectionDelay (2 s)
			// since the last turn, so ledge and wall turns are not undone at once.
			yield return new WaitForSeconds( 0.5f );
			// Should wait until he hits the ground to actually get things done correctly
			if ( visible ) {
				if ( !controller || controller.isGrounded ) {
					if ( Time.timeSinceLevelLoad > lastDirectionChangeTime + changeDirectionDelay &&
						state != TrooperState.Shooting && player != null ) {
						if ( player.transform.position.x > transform.position.x ) {
							facingDir = facing.Right;
							arm.rotation = Quaternion.AngleAxis( 0, Vector3.forward );
						} else {
							facingDir = facing.Left;
							arm.rotation = Quaternion.AngleAxis( 0, Vector3.forward );
						}
						lastDirectionChangeTime = Time.timeSinceLevelLoad;
						ApplyDirectionChange();
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Spawns a projectile from the object pool and sets it flying.
	/// </summary>
	/// <param name="projDir">Direction for the projectile.</param>
	/// <param name="playAudio">If set to <c>true</c> play audio through the projectile.</param>
	void SpawnProjectile( Vector2 projDir, bool playAudio ) {
		GameObject proj = ObjectPool.instance.GetObjectForType(projectile.name, false);
		// Adds the arm's aim angle plus up to 2 degrees of random spread to the shot direction.
		projDir = Quaternion.AngleAxis( arm.transform.rotation.eulerAngles.z + Random.Range( -2f, 2f ), -Vector3.back ) * projDir;
		Projectile p = proj.GetComponent<Projectile>();
		Rigidbody2D projRigBody = proj.GetComponent<Rigidbody2D>();
		p.sourceGameObject = gameObject;
		proj.transform.position = barrel.position;
		p.Reset( playAudio );
		projRigBody.AddForce( projDir * Global.Instance.ProjectileSpeed );
	}

	/// Shoot backend.
	IEnumerator DoShoot( float delay ) {
		if ( delay > 0f )
			yield return new WaitForSeconds( delay );
		Vector2 projDir = Vector2.right;
		switch ( facingDir ) {
		case facing.Right:
			projDir = Vector2.right;
			break;
		case facing.Left:
			projDir = Vector3.left;
			break;
		}
		if ( triShot ) {
			AudioHelper.PlayClipAt( trishotClip, transform.position );
			SpawnProjectile( projDir, false );
			// The tri-shot fans out at 0 and ±45 degrees; only the trishot clip plays, so the
			// three projectiles stay silent.
			SpawnProjectile( Quaternion.AngleAxis( -45, Vector3.back ) * projDir, false );
			SpawnProjectile( Quaternion.AngleAxis( 45, Vector3.back ) * projDir, false );
		} else {
			SpawnProjectile( projDir, true ); // Play audio!!!
		}
	}
	
	/// Searches the area around the GunTrooper for the players.
	IEnumerator StartTargeting() {
		yield return new WaitForSeconds( initialDelay );
		while ( true ) {
			if ( !visible ) {
				yield return new WaitForSeconds( targetFrequency );
			} else if ( player != null ) {
				// Skips this cycle unless the player is on the side the trooper faces.
				if ( !( ( player.transform.position.x < transform.position.x && facingDir == facing.Left )
					|| ( player.transform.position.x > transform.position.x && facingDir == facing.Right ) ) ) {
					yield return new WaitForSeconds( targetFrequency );
					continue;
				}
				if ( controller && controller.isGrounded || hasJetpack ) {
					// This local mask shadows the ground mask: the line of sight can be blocked by
					// enemies but not by ground.
					int layerMask = 1 << LayerMask.NameToLayer( "Player" ) | 1 << LayerMask.NameToLayer( "Enemy" );
					animator.Play( "Stand" );
					state = TrooperState.Shooting;
					if ( reloadClip )
						AudioHelper.PlayClipAt( reloadClip, transform.position );
					if ( !target ) {
						yield return new WaitForSeconds( 0.2f );
					} else {
						Vector3 dir = player.transform.position - barrel.transform.position;
						float angle = Mathf.Atan2( dir.y, dir.x ) * Mathf.Rad2Deg;
						if ( transform.localScale.x < 0 ) {
							if ( Debug.isDebugBuild )
								Debug.Log( angle );
							// When flipped, the angle is mirrored into the local frame and wrapped
							// to -180..180 before clamping to ±45.
							angle = 180 - angle;
							if ( angle > 180 )
								angle -= 360;
						}
						angle = Mathf.Clamp( angle, -45, 45 );
						float current = 0;
						// Ten steps (current 0 to 0.9 in 0.1; float rounding takes the sum just past
						// 1 on the eleventh) each wait targetingSpeed/DAMPING, so the default 0.25
						// gives about 0.25 s of aiming.
						while ( current <= 1 ) {
							arm.rotation = Quaternion.AngleAxis( Mathf.LerpAngle( arm.rotation.eulerAngles.z, angle, current ),
							                                    Mathf.Sign( transform.localScale.x ) * -Vector3.back );
							yield return new WaitForSeconds( targetingSpeed / DAMPING );
							current += 0.1f;
						}
					}
					yield return new WaitForSeconds( 0.2f );
					if ( player ) {
						RaycastHit2D hit = Physics2D.Linecast( barrel.position, player.transform.position, layerMask );
						if ( hit ) {
							if ( hit.transform.CompareTag("Player") ) {
								Debug.DrawLine( barrel.position, hit.transform.position );
								for ( int i = 0; i < shotCount; i += 1 ) {
									// Each shot is its own coroutine delayed by i * shotDelay;
									// with 3 shots and 0.2 s they fire at 0, 0.2 and 0.4 s.
									StartCoroutine( "DoShoot", i * shotDelay );
								}
							}
						}
						// Holds the Shooting state until the whole burst has been scheduled to
						// fire.
						yield return new WaitForSeconds( shotCount * shotDelay );
					}
					if ( walkVel != 0 ) {
						state = TrooperState.Walking;
						animator.Play( "Walk" );
					} else {
						state = TrooperState.Stationary;
					}
				}
				yield return new WaitForSeconds( targetFrequency );
			} else {
				yield return new WaitForSeconds( targetFrequency );
			}
		}
	}
	
	/// Sets things up correctly if we suddenly become visible.
	void OnBecameVisible() {
		visible = true;
		// Coroutines start only on the first sighting; later sightings just set visible again.
		if ( triggered )
			return;
		currWalkVel = walkVel;
		if ( walkVel != 0 ) {
			state = TrooperState.Walking;
			animator.Play( "Walk" );
		}
		if ( shotCount > 0 )
			StartCoroutine( "StartTargeting" );
		StartCoroutine( "ChangeDirection" );
		triggered = true;
	}

	/// Notes down if we're no longer visible.
	void OnBecameInvisible() {
		visible = false;
	}
}
