using UnityEngine;

using System.Text;
using System.Runtime.InteropServices;
using Steamworks;


//
// The SteamManager provides a base implementation of Steamworks.NET on which you can build upon.
// It handles the basics of starting and shutting down the SteamAPI for use.
//
class SteamManager : MonoBehaviour {
	
	/// <summary>
	/// Used both to relaunch through Steam and to filter callbacks by game ID.
	/// </summary>
	private const int APP_ID = 0;	// Steam app id of the game
	
	private static SteamManager s_instance;
	private static SteamManager Instance {
		get {
			// Reading Instance with none present creates a persistent manager, so Initialized
			// triggers Steam start-up.
			return s_instance ?? new GameObject("SteamManager").AddComponent<SteamManager>();
		}
	}
	
	private bool m_bInitialized = false;
	public static bool Initialized {
		get {
			return Instance.m_bInitialized;
		}
	}
	
	private Callback<UserStatsReceived_t> m_UserStatsReceived;
	private Callback<UserStatsStored_t> m_UserStatsStored;
	private SteamAPIWarningMessageHook_t m_SteamAPIWarningMessageHook;
	
	#region SteamAPIDebugTextHook
	private static void SteamAPIDebugTextHook(int nSeverity, StringBuilder pchDebugText) {
		Debug.LogWarning(pchDebugText);
	}
	#endregion
	
	/// <summary>
	/// The first instance wins and persists across scenes. Later copies destroy themselves before
	/// touching Steam.
	/// </summary>
	void Awake() {
		// Only one instance of SteamManager at a time!
		if(s_instance != null) {
			Destroy(gameObject);
			return;
		}
		s_instance = this;
		
		DontDestroyOnLoad(gameObject);
		
		// These checks only log, so start-up continues even when they fail.
		if(!Packsize.Test()) {
			Debug.LogError("[Steamworks.NET] Packsize Test returned false, the wrong version of Steamworks.NET is being run in this platform.", this);
		}
		
		if(!DllCheck.Test()) {
			Debug.LogError("[Steamworks.NET] DllCheck Test returned false, One or more of the Steamworks binaries seems to be the wrong version.", this);
		}
		
		try {
			// If Steam is not running or the game wasn't started through Steam, SteamAPI_RestartAppIfNecessary starts the 
			// Steam client and also launches the game again.
			if(SteamAPI.RestartAppIfNecessary(new AppId_t(APP_ID))) {
				// Steam relaunches the game itself, so this copy quits.
				Application.Quit();
				return;
			}
		}
		catch(System.DllNotFoundException e) { // We catch this exception here, as it will be the first occurrence of it.
			Debug.LogError("[Steamworks.NET] Could not load [lib]steam_api.dll/so/dylib. It's likely not in the correct location. Refer to the README for more details.\n" + e, this);
			Application.Quit();
			return;
		}
			
		// Initializes the Steamworks API.
		// If this returns false then this indicates one of the following conditions:
		// [*] The Steam client isn't running. A running Steam client is required to provide implementations of the various Steamworks interfaces.
		// [*] The Steam client couldn't determine the App ID of game. If you're running your application from the executable or debugger directly then you must have a [code-inline]steam_appid.txt[/code-inline] in your game directory next to the executable, with your app ID in it and nothing else. Steam will look for this file in the current working directory. If you are running your executable from a different directory you may need to relocate the [code-inline]steam_appid.txt[/code-inline] file.
		// [*] Your application is not running under the same OS user context as the Steam client, such as a different user or administration access level.
		// [*] Ensure that you own a license for the App ID on the currently active Steam account. Your game must show up in your Steam library.
		// [*] Your App ID is not completely set up, i.e. in Release State: Unavailable, or it's missing default packages.
		// Valve's documentation for this is located here:
		// https://partner.steamgames.com/documentation/bootstrap_error
		m_bInitialized = SteamAPI.Init();
		// On failure the manager stays alive but inert, and every Steam call behind m_bInitialized
		// is skipped.
		if(!m_bInitialized) {
			Debug.LogError("[Steamworks.NET] SteamAPI_Init() failed. Refer to Valve's documentation or the comment above this line for more information.", this);
			return;
		}
	}
	
	/// <summary>
	/// Awake runs before the first OnEnable, so the callbacks are registered only after a
	/// successful Init.
	/// </summary>
	void OnEnable() {
		if (s_instance == null) {
			s_instance = this;
		}
		
		if (!m_bInitialized)
			return;
		
		// The hook delegate is kept in a field so the garbage collector doesn't free it while
		// native code still calls it.
		if(m_SteamAPIWarningMessageHook == null) {
			// Set up our callback to recieve warning messages from Steam.
			// You must launch with "-debug_steamapi" in the launch args to recieve warnings.
			m_SteamAPIWarningMessageHook = new SteamAPIWarningMessageHook_t(SteamAPIDebugTextHook);
			SteamClient.SetWarningMessageHook(m_SteamAPIWarningMessageHook);
		}
		
		// The Callback objects must stay referenced or they stop receiving. The null checks stop
		// them being re-created on re-enable.
		if (m_UserStatsReceived == null)
			m_UserStatsReceived = Callback<UserStatsReceived_t>.Create(OnUserStatsReceived);
		if (m_UserStatsStored == null)
			m_UserStatsStored = Callback<UserStatsStored_t>.Create(OnUserStatsStored);
	}
	
	//-----------------------------------------------------------------------------
	// Purpose: called when the latests stats and achievements have been received
	// from the server
	//-----------------------------------------------------------------------------
	void OnUserStatsReceived(UserStatsReceived_t pCallback) {
		// Reads the Instance property, which may create a manager if none exists.
		if (!Initialized)
			return;
		
		// see if it's our game
		if (pCallback.m_nGameID == APP_ID) {
			// check the return result
			if (pCallback.m_eResult == EResult.k_EResultOK) {
				if (Debug.isDebugBuild)
					Debug.Log("Received stats and achievements from Steam\n");
			}
			else {
				if (Debug.isDebugBuild)
					Debug.Log("RequestStats - failed, " + pCallback.m_eResult);
			}
		}
	}

	//-----------------------------------------------------------------------------
	// Purpose: called when the achievements have been stored.  this is used when we
	// have provisionally turned on an achievement nad need to confirm it was earned
	// under a legitimate session to the back-end servers, or the global stats are
	// received since these affect the display of achievements.
	//-----------------------------------------------------------------------------
	void OnUserStatsStored(UserStatsStored_t pCallback) {
		// see if it's our game
		if (pCallback.m_nGameID == APP_ID) {
			// check the return result
			if (pCallback.m_eResult == EResult.k_EResultOK) {
				if (Debug.isDebugBuild)
					Debug.Log("StoreStats - success");
			}
			else if (pCallback.m_eResult == EResult.k_EResultInvalidParam) {
				// if we updated the global stats data, we may have to update our copy
				if (Debug.isDebugBuild)
					Debug.Log("StoreStats - some failed to validate");

				// In this case we just want to have the UserStatsReceived_t callback run normally
				// so we'll just create one and run it locally
				UserStatsReceived_t pTemp = new UserStatsReceived_t();
				// A synthetic callback marked OK is passed to the received handler as if stats had
				// arrived.
				pTemp.m_eResult = EResult.k_EResultOK;
				pTemp.m_nGameID = APP_ID;
				OnUserStatsReceived(pTemp);
			}
			else {
				if (Debug.isDebugBuild)
					Debug.Log("StoreStats - failed, " + pCallback.m_eResult);
			}
		}
	}
	
	// OnApplicationQuit gets called too early to shutdown the SteamAPI.
	// Because the SteamManager should be persistent and never disabled or destroyed we can shutdown the SteamAPI here.
	// Thus it is not recommended to perform any Steamworks work in other OnDestroy functions as the order of execution can not be garenteed upon Shutdown. Prefer OnDisable().
	void OnDestroy() {
		// Duplicate instances destroyed in Awake land here and must not shut down the API the
		// surviving instance uses.
		if (s_instance != this)
			return;
		
		s_instance = null;
		
		if (!m_bInitialized)
			return;

		SteamAPI.Shutdown();
	}
	
	void Update() {
		// Callbacks are delivered only from this call, so handlers run on the main thread once per
		// frame.
		if (!m_bInitialized)
			return;
		
		// Run Steam client callbacks
		SteamAPI.RunCallbacks();
	}
}
