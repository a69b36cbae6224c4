/*
 * Keeps game-wide settings, level names and per-player records in one lazily created static
 * instance, so they outlive any scene. Callers read values through the properties and change them
 * through the Set methods. Brightness and film grain are also copied to Global.Instance when set.
 * Player records live in an array that ResetPlayerAttributes must create, sized by game mode,
 * before any other player method runs. Every player method takes a 1-based player number.
 * InitializePlayerAttributes gives a slot fresh starting values; ResetActivePlayerAttributes does
 * the same but carries over coins, input, badass, color and session stats.
 */
using UnityEngine;
using System;

/// <summary>
/// This state manager is used to persist run-time states between scene changes.
/// It is a singleton, so that all of this state lives in one top-level place
/// from the moment the game starts.
/// </summary>
public class StateManager {
	public enum Difficulty {Easy, Normal, Hard, HardcoreBadass}
	public enum GameModeEnum {Adventure, Competition, Classic, Deathmatch, Tutorial, Challenge}

    /// <summary>
    /// Created on the first read of Instance and kept for the rest of the process.
    /// </summary>
    private static StateManager instance;
    
    /// <summary>
    /// Null until ResetPlayerAttributes runs; player N is stored at index N - 1.
    /// </summary>
    private PlayerAttributes[] playerAttributes;
	
	private Difficulty difficulty = Difficulty.Normal;
	
	private float musicVolume = 1.0f;
	private float brightness = 0.5f;
	private float filmGrain = 0.5f;
	
	private string nextLevelName;
	private string lastLevelName;
	private string firstLevelName;
	
	private bool movieMode = false;
	
	private GameModeEnum gameMode;
	public InputType MenuInputType { get; set; }
	private bool isSinglePlayer;

	/// <summary>
	/// Private, so the Instance getter is the only way to get an object.
	/// </summary>
	private StateManager () {
        
    }

	/// <summary>
	/// Provide Read/Get APIs
	/// </summary>
	public Difficulty DifficultyLevel {
		get {
			return difficulty;
		}
	}
	public string NextLevelName {
		get {
			return nextLevelName;
		}
	}
	public string LastLevelName {
		get {
			return lastLevelName;
		}
	}
	public string FirstLevelName {
		get {
			return firstLevelName;
		}
	}
	public bool MovieMode {
		get {
			return movieMode;
		}
		set {
			movieMode = value;
		}
	}
	public GameModeEnum GameMode {
		get {
			return gameMode;
		}
		set {
			gameMode = value;
		}
	}
	public float MusicVolume {
		get {
			return musicVolume;
		}
	}
	public float Brightness {
		get {
			return brightness;
		}
	}
	public bool IsSinglePlayer {
		get { return isSinglePlayer; }
	}
	public float FilmGrain {
		get {
			return filmGrain;
		}
	}
	public static StateManager Instance {
		get {
	        // The command line is checked only once, when the instance is first built. The check
	        // is case-insensitive, so "-MovieMode" also turns on movie mode and sets music volume
	        // to zero.
	        if (instance == null) {
	        	instance = new StateManager();
	        	
	        	// check command line for movie mode
	        	foreach (var arg in Environment.GetCommandLineArgs()) {
					if (arg.ToLower() == "-moviemode") {
						instance.movieMode = true;
						instance.musicVolume = 0.0f;
					}
				}
	        }
	        return instance;
		}
	}

	/// <summary>
	/// Provide Setter APIs
	/// </summary>
	public void SetDifficulty (Difficulty _difficulty) {
		difficulty = _difficulty;
	}

	public void SetNextLevel (string _nextLevelName) {
		nextLevelName = _nextLevelName;
	}
	
	public void SetLastLevel (string _lastLevelName) {
		lastLevelName = _lastLevelName;
	}

	public void SetFirstLevel (string _firstLevelName) {
		firstLevelName = _firstLevelName;
	}

	public void SetGameMode(GameModeEnum _gameMode) {
		gameMode = _gameMode;
	}
	
	public void SetBrightness (float _brightness) {
		brightness = _brightness;
		// Global.Instance keeps its own copy, so both places must be updated together.
		Global.Instance.brightness = _brightness;
	}
	
	public void SetFilmGrain (float _filmGrain) {
		filmGrain = _filmGrain;
		Global.Instance.filmGrain = _filmGrain;
	}

	public void SetSinglePlayer (bool singlePlayer) {
		isSinglePlayer = singlePlayer;
	}

    public PlayerAttributes[] GetPlayerAttributes() {
        return playerAttributes;
    }
    
    public PlayerAttributes GetPlayerAttributes(int playerNum) {
        // Player 1 maps to index 0; a player number of 0 or past the array length throws.
        return playerAttributes[playerNum - 1];
    }

    public PlayerAttributes ResetActivePlayerAttributes(int playerNum) {
        int index = playerNum - 1;
        // The old record is taken before InitializePlayerAttributes overwrites this slot, so the
        // kept fields can be copied back onto the fresh one.
        PlayerAttributes previousAttributes = playerAttributes[index];
        InitializePlayerAttributes(index + 1);
        playerAttributes[index].coins = previousAttributes.coins;
        playerAttributes[index].input = previousAttributes.input;
        playerAttributes[index].badass = previousAttributes.badass;
		playerAttributes[index].color = previousAttributes.color;
		playerAttributes[index].sessionStats = previousAttributes.sessionStats;
		return playerAttributes[index];
    }
    
    public void ResetActivePlayerAttributes() {
    	// The loop passes i + 1 because the overload expects a 1-based player number.
    	for (var i = 0; i < playerAttributes.Length; i++) {
    		ResetActivePlayerAttributes(i + 1);
    	}
    }
    
    // This method resets all attributes in preparation for a new game
    public PlayerAttributes InitializePlayerAttributes(int playerNum) {
		// Hard and HardcoreBadass start with 0 lives and the other difficulties with 3.
		// GetLivingPlayerCount still counts 0 lives as living.
		int numLives = 3;
		if (difficulty == StateManager.Difficulty.HardcoreBadass || difficulty == StateManager.Difficulty.Hard) {
			numLives = 0;
		}
		if (Debug.isDebugBuild) {
			Debug.Log("Resetting player " + playerNum + " attributes with " + difficulty.ToString() + " difficulty");
		}
        PlayerAttributes pa = new PlayerAttributes();
		pa.active = true;
        pa.lives = numLives;
        // Only active, lives, weapon and health are set here; every other field keeps its default.
        pa.currWeapon = new Pistol();
		pa.health = 4;
        playerAttributes[playerNum - 1] = pa;
		return pa;
    }
    
    public void SetPlayerAttributes(int playerNum, PlayerAttributes attr) {
		// Each of these four Badass values forces a fixed color; any other value keeps the color
		// passed in.
		switch (attr.badass) {
		case Badass.Army:
			attr.color = Color.green;
			break;
		case Badass.Biker:
			attr.color = Color.blue;
			break;
		case Badass.Brother:
			attr.color = Color.red;
			break;
		case Badass.Country:
			attr.color = Color.cyan;
			break;
		}
		playerAttributes[playerNum - 1] = attr;
    }
    
    public int GetActivePlayerCount () {
		int numActivePlayers = 0;
		for (var i = 0; i < playerAttributes.Length; i++) {
			if (playerAttributes[i].active) {
				numActivePlayers++;
			}
		}
		if (Debug.isDebugBuild) {
			Debug.Log("Active player count is " + numActivePlayers);
		}
		return numActivePlayers;
    }
    
    public int GetLivingPlayerCount () {
		int numLivingPlayers = 0;
		for (var i = 0; i < playerAttributes.Length; i++) {
			// A player drops out only when lives go negative: 0 counts as living, -1 does not.
			if (playerAttributes[i].active && playerAttributes[i].lives >= 0) {
				numLivingPlayers++;
			}
		}
		return numLivingPlayers;
    }
    
	public void ResetPlayerAttributes() {
		// The array holds 1 or 2 slots for Adventure, Competition, Classic and Challenge depending
		// on IsSinglePlayer, 3 for Deathmatch and 1 for Tutorial. Any earlier records are dropped.
		switch (gameMode) {
		case GameModeEnum.Adventure:
		case GameModeEnum.Competition:
		case GameModeEnum.Classic:
		case GameModeEnum.Challenge:
			if (IsSinglePlayer) {
				playerAttributes = new PlayerAttributes[1];
			}
			else {
		        playerAttributes = new PlayerAttributes[2];
			}
			break;
		case GameModeEnum.Deathmatch:
			playerAttributes = new PlayerAttributes[3];
			break;
		case GameModeEnum.Tutorial:
			playerAttributes = new PlayerAttributes[1];
			break;
		}
				
        // Each slot gets a new default record. Starting lives, weapon and health come only from
        // InitializePlayerAttributes.
        for (int i = 0; i < playerAttributes.Length; i++) {
            playerAttributes[i] = new PlayerAttributes();
        }
    }
}
