using UnityEngine;

/// <summary>
/// A level exit: the first living player to enter its trigger fades the game to levelName (the
/// Vendor sets it to the next level).
/// </summary>
public class FadeToLevel : MonoBehaviour {
	public string levelName;
	public float delay;

	void OnTriggerEnter2D(Collider2D other) {
		if (Global.Instance.Transitioning || !other.CompareTag("Player")) {
			return;
		}
		Player player = other.GetComponent<Player>();
		if (player == null || player.Dying) {
			return;
		}
		Global.Instance.FadeToLevel(levelName, delay);
	}
}
