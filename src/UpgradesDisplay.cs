/*
 * Shows the upgrades canvas for one player at a time: the first player with a Player component to
 * enter the trigger sees their own attributes, others are ignored, and only that player's exit
 * hides it again.
 */
using UnityEngine;

public class UpgradesDisplay : MonoBehaviour {

    Player activePlayer;
    public UpgradesDisplayCanvas displayCanvas;

    private void OnTriggerEnter2D(Collider2D other) {
        // Locks to the first player; a second player entering meanwhile gets nothing, even after
        // the first leaves, until they re-enter.
        if (activePlayer) {
            return;
        }

        if (other.CompareTag("Player")) {
            Player p = other.GetComponent<Player>();

            if (!p) {
                return;
            }

            activePlayer = p;
            displayCanvas.Refresh(p.Attributes);
            displayCanvas.gameObject.SetActive(true);
        }
    }

    private void OnTriggerExit2D(Collider2D other) {
        if (!activePlayer) {
            return;
        }

        if (other.CompareTag("Player")) {
            Player p = other.GetComponent<Player>();

            if (!p) {
                return;
            }

            if (p == activePlayer) {
                displayCanvas.gameObject.SetActive(false);
                activePlayer = null;
            }
        }
    }
}
