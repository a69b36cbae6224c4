using UnityEngine;
using System.Collections;

[RequireComponent (typeof(Animator))]
public class Enemy_Trooper : Enemy_Base {
	private const float DAMPING = 10f;
	
	public float walkVel = 0;
	public float movementScale = 1f;
	public float maxFallDistance = 10f;
	
	private CharacterController2D controller;
	private float currWalkVel;
	/// <summary>
	/// Two seconds must pass after any turn before it turns toward the player again.
	/// </summary>
	private float changeDirectionDelay = 2;
	private Vector2 velocity;

	private bool visible = false;
	private bool triggered = false;
	private Transform groundCheck;
	private Animator animator;
	private float lastDirectionChangeTime;
	private int layerMask;
	
	bool wasGroundedLastFrame = false;

	/// Ensures the correct start values.
	public Enemy_Trooper() {
		health = 3;
	}
	public new void Awake() {
		base.Awake();
		controller = GetComponent( typeof( CharacterController2D ) ) as CharacterController2D;
		animator = GetComponent<Animator>();
		
		layerMask = 1 << LayerMask.NameToLayer( "Ground" ) | 1 << LayerMask.NameToLayer( "OnewayPlatform" ) | 1 << LayerMask.NameToLayer("Crate");
	}

	/// <summary>
	/// Set needed vars on instantiation. If a subclass overrides and intends
	/// to call this method, it will needs call it first in its own override.
	/// </summary>
	void Start() {
		base.Start();
		// should initialize the direction based on their facing (in editor)
		if ( transform.localScale.x < 0f )
			facingDir = facing.Left;
		else
			facingDir = facing.Right;
		groundCheck = transform.FindChild("GroundCheck");
	}
	
	/// Changes the sprite and player direction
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
	
	/// For Debugging
	void OnDrawGizmos() {
		if ( !groundCheck )
			return;
		Gizmos.DrawLine( groundCheck.position, (Vector2)transform.position + Vector2.left );
		Gizmos.DrawLine( (Vector2)groundCheck.position + Vector2.up*4, (Vector2)groundCheck.position + Vector2.left + Vector2.up*4f);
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
		if ( controller.isGrounded && wasGroundedLastFrame ) {
			if ( walkVel != 0 ) {
				animator.Play( "Walk" );
			} else {
				animator.Play( "Stand" );
			}
		}

		// Force and gravity//
		velocity = controller.velocity;
		
		// Horizontal Velocity//
		velocity.x = Mathf.Lerp( velocity.x, currWalkVel * movementScale, delta * DAMPING );
		
		//Gravity//
		velocity.y += Global.Instance.Gravity*movementScale*delta;
		velocity.y = Mathf.Clamp( velocity.y, Global.Instance.gravity, 0f);
		
		// Recoil//
		if ( knockbackForce != null ) {
			velocity += (Vector2)knockbackForce;
			knockbackForce = null;
		}

		// Move with the controller
		controller.move( velocity*delta );
		
		// Direction change in proper direction when walking and change direction code
		if ( Mathf.Abs( walkVel ) > 0 && groundCheck ) {
			RaycastHit2D groundHit = new RaycastHit2D();
			// A maxFallDistance of 0 or less turns off ledge checks, so only walls turn the
			// trooper.
			if ( maxFallDistance > 0 ) {
				groundHit = Physics2D.Linecast( (Vector2)groundCheck.position,
													(Vector2)groundCheck.position + Vector2.down*maxFallDistance,
															layerMask );
			}
			if ( maxFallDistance > 0 && groundHit.collider == null && controller.isGrounded ) {
				// Only turn around if we're touching solid ground
				// Hate me all you want. This is a giant if then else fucking tree.
				if ( facingDir == facing.Left ) { 
					facingDir = facing.Right;
				} else {
					facingDir = facing.Left;
				}
				lastDirectionChangeTime = Time.timeSinceLevelLoad;
				ApplyDirectionChange();
			} else {
				// Check to see if we're crashing into a wall, if so status quo
				groundHit = Physics2D.Linecast( (Vector2)groundCheck.position,
												(Vector2)transform.position + Vector2.left,
												layerMask );
				RaycastHit2D wallHit = Physics2D.Linecast( (Vector2)groundCheck.position + Vector2.up * 4,
														   (Vector2)groundCheck.position + Vector2.left + Vector2.up * 4f,
														   layerMask );
				if ( groundHit.collider || wallHit.collider ) {
					if ( facingDir == facing.Left ) {
						facingDir = facing.Right;
					} else {
						facingDir = facing.Left;
					}
					lastDirectionChangeTime = Time.timeSinceLevelLoad;
					ApplyDirectionChange();
				}
			}
		}
		
		// Do final bit of animation handling
		if ( !controller.isGrounded ) {
			animator.Play( "Fall" );
		}
		wasGroundedLastFrame = controller.isGrounded;
	}	

	/// Changes the direction of the Trooper every changeDirectionDelay time.
	IEnumerator ChangeDirection() {
		while ( true ) {
			yield return new WaitForSeconds( 0.5f );
			// Should wait until he hits the ground to actually get things done correctly
			if ( visible ) {
				// Unlike the gun trooper, a missing controller is not checked here.
				if ( controller.isGrounded && Time.timeSinceLevelLoad > lastDirectionChangeTime + changeDirectionDelay && player != null ) {
					if ( player.transform.position.x > transform.position.x ) {
						facingDir = facing.Right;
					} else {
						facingDir = facing.Left;
					}
					lastDirectionChangeTime = Time.timeSinceLevelLoad;
					ApplyDirectionChange();
				}
			}
		}
	}
	
	/// Sets things up correctly if we suddenly become visible.
	void OnBecameVisible() {
		visible = true;
		if ( triggered )
			return;
		currWalkVel = walkVel;
		if ( walkVel != 0 ) {
			animator.Play( "Walk" );
		}
		StartCoroutine( "ChangeDirection" );
		triggered = true;
	}

	/// Notes down if we're no longer visible.
	void OnBecameInvisible() {
		visible = false;
	}
}
