// Stand-in for Steamworks.NET's SteamUserStats: stats and achievements kept for the run; requests and stores queue their callbacks. The real package is not available here.
using System.Collections.Generic;

namespace Steamworks
{
	public static class SteamUserStats
	{
		static readonly Dictionary<string, int> stats = new Dictionary<string, int>();
		static readonly HashSet<string> achievements = new HashSet<string>();

		// For the host's `state` and tests: the achievements set so far and the stats' values.
		internal static IReadOnlyCollection<string> Achievements { get { return achievements; } }
		internal static IReadOnlyDictionary<string, int> Stats { get { return stats; } }

		public static bool RequestCurrentStats()
		{
			CallbackDispatcher.Post(new UserStatsReceived_t { m_nGameID = SteamAPI.gameId, m_eResult = EResult.k_EResultOK });
			return true;
		}

		public static bool StoreStats()
		{
			CallbackDispatcher.Post(new UserStatsStored_t { m_nGameID = SteamAPI.gameId, m_eResult = EResult.k_EResultOK });
			return true;
		}

		// Every stat the game asks for exists on this client; one never set reads 0.
		public static bool GetStat(string pchName, out int pData)
		{
			stats.TryGetValue(pchName, out pData);
			return true;
		}

		public static bool SetStat(string pchName, int nData)
		{
			stats[pchName] = nData;
			return true;
		}

		public static bool SetAchievement(string pchName)
		{
			achievements.Add(pchName);
			return true;
		}

		public static bool IndicateAchievementProgress(string pchName, uint nCurProgress, uint nMaxProgress) { return true; }

		public static bool ResetAllStats(bool bAchievementsToo)
		{
			stats.Clear();
			if (bAchievementsToo) achievements.Clear();
			return true;
		}

		internal static void Clear()
		{
			stats.Clear();
			achievements.Clear();
		}
	}
}
