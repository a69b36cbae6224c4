/*
 * Lifetime stats screen: it reads six named integer stats from Steam for the logged-in user and
 * shows accuracy, whiskeys used, deaths and shield time used. Reset clears all Steam stats but
 * leaves achievements, and refreshes the display when it succeeds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Steamworks;
using TordeVo;

public class LifetimeStatsMenu : MenuBase
{
    private string[] statsList = { "ShotsFired", "WhiskeysUsed", "Deaths", "CoinsUsed", "ShieldTimeUsed", "EnemiesHit" };
    private Dictionary<string, int> stats = null;
    public Text accuracyText = null;
    public Text whiskeysUsedText = null;
    public Text deathsText = null;
    public Text shieldTimeUsedText = null;

    private void RefreshStats()
    {
        // A new dictionary on each refresh, because Add would throw on keys left from an earlier
        // refresh.
        stats = new Dictionary<string, int>();

        int value;

        if (SteamManager.Initialized && SteamUser.BLoggedOn())
        {
            foreach (string stat in statsList)
            {
                // A stat that cannot be read is stored as 0, and an error is logged.
                if (SteamUserStats.GetStat(stat, out value))
                {
                    if(Debug.isDebugBuild) Debug.Log(stat + " = " + value);
                    stats.Add(stat, value);
                }
                else
                {
                    stats.Add(stat, 0);
                    Debug.LogError("Failed to retrieve stat: " + stat);
                }
            }
        }

        int shotsFired;
        // TryGetValue leaves 0 when the key is absent, which leads to the N/A branch and avoids
        // dividing by zero.
        stats.TryGetValue("ShotsFired", out shotsFired);
        if (shotsFired > 0)
        {
            int enemiesHit;
            stats.TryGetValue("EnemiesHit", out enemiesHit);
            // Integer percent, truncated: 37 hits from 120 shots gives 3700 / 120 = 30, shown as
            // 30%(37/120).
            var percent = (enemiesHit * 100 / (shotsFired));
            accuracyText.text = percent.ToString() + "%" + "(" + stats["EnemiesHit"] + "/" + stats["ShotsFired"] + ")";
        }
        else
        {
            accuracyText.text = "N/A";
        }
        whiskeysUsedText.text = stats["WhiskeysUsed"].ToString();
        deathsText.text = stats["Deaths"].ToString();
        shieldTimeUsedText.text = stats["ShieldTimeUsed"].ToString();
    }

    private void Start()
    {
        base.Start();

        RefreshStats();
    }

    private void Update()
    {
        base.Update();
        if (IsBackWasPressed())
        {
            OnClick_Back();
        }
    }

    public void OnClick_Back()
    {
        TransitionToLevel("MainMenu");
    }

    public void OnClick_Reset()
    {
        if (SteamManager.Initialized && SteamUser.BLoggedOn())
        {
            // The false argument resets stats only, not achievements.
            if (SteamUserStats.ResetAllStats(false))
            {
                if(Debug.isDebugBuild) Debug.Log("All stats reset!");
                RefreshStats();
            }
        }
    }
}
