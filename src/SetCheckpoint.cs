/*
 * Moves the scene's Respawn-tagged object to this checkpoint when a player enters the trigger,
 * optionally ignoring dying players.
 */
using UnityEngine;

public class SetCheckpoint : MonoBehaviour {
    public GameObject checkpoint;
    private GameObject respawn;

    public bool isTriggeredWhenDying = false;

    void Awake() {
        respawn = GameObject.FindGameObjectWithTag("Respawn");
    }

    void OnTriggerEnter2D(Collider2D other) {
        if (other.CompareTag("Player")) {
            Player player = other.GetComponent<Player>();
            // Unless enabled, a dying player crossing the trigger leaves the respawn point where
            // it was.
            if (!isTriggeredWhenDying && player.Dying) {
                return;
            }
            if (Debug.isDebugBuild) Debug.Log("Moving respawn");
            respawn.transform.position = checkpoint.transform.position;
        }
    }
}
