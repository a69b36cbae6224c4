/*
 * Trigger for a hidden secret. When a live player enters it, it plays an optional sound and
 * records the secret ID in the save data, once per instance. A known ID can also unlock its own
 * named achievement. A new find reports progress toward the Sleuthy achievement, which unlocks
 * once every secret is found. Unknown IDs are logged as errors and change nothing.
 */
using UnityEngine;
using Steamworks;

[RequireComponent(typeof(Collider2D))]
public class Secret : MonoBehaviour
{
    public AudioClip secretClip;
    public string secretID;
    public bool setAchievement;
    public string achievementName = string.Empty;

	private bool triggered = false;

	void SetAchievement()
	{
		if (Debug.isDebugBuild)
		{
			Debug.Log("Found secret: " + secretID);
		}

		if (!SaveGame.secretIDs.Contains(secretID))
		{
			Debug.LogError("Invalid secret ID: " + secretID);
			return;
		}

        if (setAchievement)
        {
            // This runs before the duplicate check, so entering an already found secret requests
            // its achievement again.
            AchievementManager.SetAchievement(achievementName);
        }

        SaveGameManager.Load();

		if (!SaveGame.data.foundSecrets.Contains(secretID))
		{
			SaveGame.data.foundSecrets.Add(secretID);
			SaveGameManager.Save();

			if (Debug.isDebugBuild)
			{
				Debug.Log("Achieved " + SaveGame.data.foundSecrets.Count + " of " + SaveGame.totalSecrets + " secrets");
			}

			if (SteamManager.Initialized)
			{
				SteamUserStats.IndicateAchievementProgress("Sleuthy", (uint)SaveGame.data.foundSecrets.Count, (uint)SaveGame.totalSecrets);

				if (SaveGame.data.foundSecrets.Count == SaveGame.totalSecrets)
				{
					if (!SteamUserStats.SetAchievement("Sleuthy"))
					{
						Debug.LogError("Set achievement failed");
						return;
					}
					if (!SteamUserStats.StoreStats())
					{
						Debug.LogError("Store stats failed");
					}
				}
			}
		}
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (triggered)
		{
			return;
		}

		if (other.CompareTag("Player"))
		{
			// Only an object with both the Player tag and a Player component counts.
			if (other.GetComponent<Player>() != null)
			{
				Player player = other.GetComponent<Player>();
				if (player.Dying)
				{
					return;
				}

				if (this.secretClip != null)
				{
					AudioHelper.PlayClip2D(secretClip, 0.75f);
				}

				SetAchievement();
				// The flag is set whatever SetAchievement did, even for an unknown ID, so this
				// instance never fires twice.
				triggered = true;
			}
		}
	}
}
