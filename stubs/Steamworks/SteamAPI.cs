// Stand-in for Steamworks.NET's SteamAPI, SteamClient, SteamUser, Packsize and DllCheck: a Steam client that is running and signed in. The real package is not available here.
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Steamworks
{
	public static class SteamAPI
	{
		// The id of the game this client runs: the one given to RestartAppIfNecessary (0 until then).
		internal static ulong gameId;

		public static bool RestartAppIfNecessary(AppId_t unOwnAppID)
		{
			gameId = unOwnAppID.m_AppId;
			return false;
		}

		public static bool Init() { return true; }
		public static void Shutdown() { }
		public static void RunCallbacks() { CallbackDispatcher.RunPending(); }

		[ModuleInitializer]
		internal static void Hook() { Engine.Resetting += Reset; }

		static void Reset()
		{
			gameId = 0;
			CallbackDispatcher.Clear();
			SteamUserStats.Clear();
		}
	}

	public static class SteamClient
	{
		public static void SetWarningMessageHook(SteamAPIWarningMessageHook_t pFunction) { }
	}

	public static class SteamUser
	{
		public static bool BLoggedOn() { return true; }
	}

	public static class Packsize
	{
		public static bool Test() { return true; }
	}

	public static class DllCheck
	{
		public static bool Test() { return true; }
	}

	public delegate void SteamAPIWarningMessageHook_t(int nSeverity, System.Text.StringBuilder pchDebugText);

	public struct AppId_t
	{
		public uint m_AppId;
		public AppId_t(uint value) { m_AppId = value; }
	}
}
