/*
 * Static helpers that unlock a Steam achievement by name and then save it with StoreStats. They
 * log an error if Steam is not initialized or logged on, or if either call fails. Level
 * achievements are named by adding a prefix to the level name.
 */
using UnityEngine;
using Steamworks;

public class AchievementManager
{
    public static void SetLevelAchievement(string levelName)
    {
        SetAchievement("Level_" + levelName);
    }

    public static void SetAchievement(string achievementName)
    {
        if (SteamManager.Initialized && SteamUser.BLoggedOn())
        {
            if (Debug.isDebugBuild)
            {
                Debug.Log("Setting achievement: " + achievementName);
            }

            if (!SteamUserStats.SetAchievement(achievementName))
            {
                Debug.LogError("Set achievement failed");
                // Returning here skips StoreStats, because no achievement was set.
                return;
            }
            if (!SteamUserStats.StoreStats())
            {
                Debug.LogError("Store stats failed");
            }
        }
        else
        {
            Debug.LogError("SteamManager not initialized");
        }
    }
}
