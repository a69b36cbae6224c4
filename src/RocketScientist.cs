/*
 * Listens for rocket-destroyed events. In adventure mode it records each known rocket ID once in
 * the save data and reports progress to Steam. It unlocks the RocketScientist achievement when the
 * count of destroyed rockets reaches the total, and logs and ignores unknown IDs.
 */
using UnityEngine;
using Steamworks;

public class RocketScientist : MonoBehaviour
{
	void Start()
	{
		GameEventDispatcher.ROCKET_DESTROYED.Event += RocketDestroyed;
	}

	void RocketDestroyed(string rocketID)
	{
		// Only adventure mode counts rockets toward progress.
		if (StateManager.Instance.GameMode != StateManager.GameModeEnum.Adventure)
		{
			return;
		}

		if (!SaveGame.rocketIDs.Contains(rocketID))
		{
			Debug.Log("Invalid rocket ID: " + rocketID);
			return;
		}

		// Reloading first means the duplicate check and the add work on the latest saved list
		// before it is written back.
		SaveGameManager.Load();

		if (!SaveGame.data.destroyedRockets.Contains(rocketID))
		{
			SaveGame.data.destroyedRockets.Add(rocketID);
			SaveGameManager.Save();

			if (Debug.isDebugBuild)
			{
				Debug.Log("Destroyed " + SaveGame.data.destroyedRockets.Count + " of " + SaveGame.totalRockets + " rockets");
			}

			if (SteamManager.Initialized)
			{
				SteamUserStats.IndicateAchievementProgress("RocketScientist", (uint)SaveGame.data.destroyedRockets.Count, (uint)SaveGame.totalRockets);

				// Equality means the unlock happens on the event that brings the count up to the
				// total.
				if (SaveGame.data.destroyedRockets.Count == SaveGame.totalRockets)
				{
					if (!SteamUserStats.SetAchievement("RocketScientist"))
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
}
