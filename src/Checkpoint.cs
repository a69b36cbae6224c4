using UnityEngine;

[RequireComponent(typeof(Collider2D))]
public class Checkpoint : MonoBehaviour {
	GameObject respawn;
	void Start(){
		respawn = GameObject.FindGameObjectWithTag("Respawn");
	}

	/// <summary>
	/// Runs every physics step while overlapping, so the respawn point keeps following the player
	/// through the trigger.
	/// </summary>
	void OnTriggerStay2D (Collider2D other){
		if (other.CompareTag("Player") && respawn != null){
			Player player = other.GetComponent<Player>();
            if (player == null) {
                return;
            }
			if(player.Dying){
				// This is so we don't capture the checkpoint as the location where the player is found
				// If they're currently dying
				return;
			}
			player.LastCheckpoint = this;
			// Moves the respawn point only when the player is grounded or has a jetpack, so a
			// mid-jump position is not stored.
			if (player.hasJetpack || player.controller.isGrounded){ // only set respawn if you are on the ground or flying
				respawn.transform.position = other.transform.position;
			}
		}
	}
}
