using UnityEngine;
using System.Collections;

/** @class Enemy_Spitter
  * @brief Fire Elk (Shoot/Stow/--) [DIFF: easy/ 0%/ 0%/ none/ 0%/]  
  * These enemies will continually try to gain and maintain a position above
  * the players and will then attempt to shoot below them when possible. They have
  * to jump around a surprising amount, so spending the effort to get up above
  * them and waiting for them to come is the best way to deal with them.
  */
public class Enemy_Spitter : Enemy_Base {
	protected GameObject barrel;
	public GameObject projectile;
	public float spitAbove;
	public float jumpVel = 1250;
	private float changeDirectionDelay = 0.5f;
	private bool visible;
	
	/// Sets health for the Spitter and starts its coroutines
	void Start() {
		health = 2.0f;
		base.Start();
		barrel = transform.Find( "Barrel" ).gameObject;
		StartCoroutine( "Spit" );
		StartCoroutine( "ChangeDirection" );
	}
	
	/// Look for a position above the player to shoot from, then shoot
	IEnumerator Spit() {
		while ( true ) {
			// Fires only from above the spitAbove height.
			if ( !visible || transform.position.y < spitAbove ) {
				yield return new WaitForSeconds( 0.5f );
				continue;
			}
			if ( player != null ) {
				Vector3 lastPlayerPos = player.transform.position;
				if ( ( lastPlayerPos.x > transform.position.x && facingDir == facing.Right )
					|| ( lastPlayerPos.x < transform.position.x && facingDir == facing.Left ) ) {
					if ( transform.position.y > spitAbove ) {
						GameObject projInst = ObjectPool.instance.GetObjectForType(projectile.name, false);
						Projectile p = projInst.GetComponent<Projectile>();
						p.transform.position = barrel.transform.position;
						p.Reset();
						Rigidbody2D projRigBody = projInst.GetComponent<Rigidbody2D>();
						// Aims at where the player was when this cycle began.
						Vector2 projDir = lastPlayerPos - barrel.transform.position;
						projDir.Normalize();
						projRigBody.AddForce( projDir * Global.Instance.ProjectileSpeed * 0.75f );
					}
				}
			}
			yield return new WaitForSeconds( 2 ); 
		}
	}
	
	/// Choose the best direction to be facing at present
	IEnumerator ChangeDirection() {
		while ( true ) {
			if ( visible && player != null ) {
				Vector2 lastPlayerPos = player.transform.position;
				if ( lastPlayerPos.x > transform.position.x ) {
					facingDir = facing.Right;
				} else {
					facingDir = facing.Left;
				}
				switch (facingDir) {
				case facing.Right:
					// This sprite is flipped the other way: facing right uses x scale -1.
					this.transform.localScale = new Vector3(-1, 1, 1);
					break;
				case facing.Left:
					this.transform.localScale = new Vector3(1, 1, 1);
					break;
				}
			}
			yield return new WaitForSeconds( changeDirectionDelay ); 
		}
	}
	
	/// Flag that we can see the Spiter
	void OnBecameVisible() {
		visible = true;
	}
	
	/// Make not visible
	void OnBecameInvisible() {
		visible = false;
	}
	
	/// Make the Spiter jump when it lands on soild ground
	void OnCollisionEnter2D( Collision2D other ) {
		if ( other.gameObject.layer == LayerMask.NameToLayer( "Ground" ) || 
		    other.gameObject.layer == LayerMask.NameToLayer( "OnewayPlatform" ) ) {
			// Landing on a WaterBottom object gives the full jump; other ground gives a quarter of
			// it.
			if ( other.gameObject.CompareTag( "WaterBottom" ) ) {
				// Jump higher out of the water
				GetComponent<Rigidbody2D>().AddForce( Vector3.up * jumpVel );
			} else {
				GetComponent<Rigidbody2D>().AddForce( Vector3.up * jumpVel * 0.25f );
			}
		}
	}
}
