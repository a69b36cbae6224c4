/*
 * Removes this exit at start unless a save exists with both CaveSecret and DesertSecret unlocked.
 */
using UnityEngine;

public class SuperSecretExit : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
		if (SaveGame.data == null || !SaveGame.data.unlockedLevels.Contains("CaveSecret") || !SaveGame.data.unlockedLevels.Contains("DesertSecret"))
			Destroy(this.gameObject);

	}
}
