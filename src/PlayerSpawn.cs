/*
 * Shows the spawn icon whenever any active player is waiting to respawn and is allowed to.
 */
using UnityEngine;

public class PlayerSpawn : MonoBehaviour {
    public GameObject icon;

    void Update() {
        bool shouldShow = false;
        if (!Global.Instance.Transitioning) {
            foreach (Player player in Global.Instance.GetActivePlayers()) {
                if (player.state == Player.PlayerState.ReadyToRespawn && player.CanRespawn) {
                    shouldShow = true;
                    break;
                }
            }
        }

        // Toggles only when the wanted state differs, so SetActive isn't called every frame.
        if (shouldShow && !icon.activeInHierarchy) {
            icon.SetActive(true);
        } else if (!shouldShow && icon.activeInHierarchy) {
            icon.SetActive(false);
        }
    }
}
