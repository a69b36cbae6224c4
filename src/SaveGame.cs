using System.Collections.Generic;

/// <summary>
/// Saved progress. SaveGame.data is the loaded save (null until SaveGameManager.Load); the static
/// lists are the catalogues of valid secret and rocket IDs.
/// </summary>
public class SaveGame {
	public static SaveGame data;

	public static List<string> secretIDs = new List<string> {
		"Secret01", "Secret02", "Secret03", "Secret04", "Secret05", "Secret06", "Secret07", "Secret08"
	};
	public static List<string> rocketIDs = new List<string> {
		"Rocket01", "Rocket02", "Rocket03", "Rocket04", "Rocket05", "Rocket06", "Rocket07", "Rocket08"
	};

	public static int totalSecrets {
		get { return secretIDs.Count; }
	}
	public static int totalRockets {
		get { return rocketIDs.Count; }
	}

	// A new save has the first adventure level unlocked; bosses unlock the rest.
	public List<string> unlockedLevels = new List<string> { "City" };
	public List<string> foundSecrets = new List<string>();
	public List<string> destroyedRockets = new List<string>();
	// Best challenge time in whole seconds, keyed by scene name.
	public Dictionary<string, int> challengeParTimes = new Dictionary<string, int>();
}
