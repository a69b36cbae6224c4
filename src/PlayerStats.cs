/// <summary>
/// Counters for one player, kept both per level (reset at each level start) and per session.
/// </summary>
public class PlayerStats {
	public float time;
	public float shotsFired;
	public float enemiesHit;
	public int pointsEarned;
	public int coinsCollected;
	public int whiskeysUsed;
	public float shieldTime;
	// Set by the level select boost; a cheated run earns no final achievements.
	public bool cheated;
}
