/*
 * Scene-level game controller that sets up gameplay when a scene starts and holds the player
 * references, gravity, time scale, pause state and screen effects. In gameplay scenes Start resets
 * dead players in Adventure mode, records the starting gravity once per process in static fields,
 * builds player objects from StateManager attributes, tops up the object pool and starts a
 * once-per-second check that fades to another level when no player is alive. Pause and Unpause
 * stop and restore Time.timeScale, audio and a camera blur, while whiskey mode lowers
 * baseTimeScale, the rate Unpause returns to. Other scripts reach it through the Instance lookup.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using System;
using System.Collections;
using System.Collections.Generic;
using InControl;

/// <summary>
/// Global game object, created at bootstrapping.
/// This pseudo-singleton persists throughout the game
/// and serves to store references to images, game object prefabs.
/// </summary>
public class Global : MonoBehaviour
{

	public const float TERMINAL_VELOCITY = -5000f;
	/// <summary>
	/// Cached by Instance on first use; once the old scene's object is destroyed, Unity's
	/// overloaded null check reports it as null and the lookup searches again.
	/// </summary>
	private static Global instance;

	/// <summary>
	/// Static so they outlive scene loads; ApplyGravity scales from these captured values, so a
	/// modifier is never applied on top of an earlier modified value.
	/// </summary>
	private static Vector3 initialPhysicsGravity;
	private static float initialGravity;
    private static bool initialized;

	#region Global Attributes
	[Header("Physics")]
	public float gravity = -90;
	/// <summary>
	/// Multiplier ApplyGravity applies to the captured gravity; with the default -90 and a modifier
	/// of 0.5, gravity becomes -45.
	/// </summary>
	public float gravityModifier = 1;

	[Header("Camera")]
	public Vector2 levelNormal = Vector2.right; // direction of cam, right or down
	#endregion

	#region Game Play

	public float Gravity
	{
		get
		{
			return this.gravity;
		}
	}

	private bool transitioning;

	public bool Transitioning
	{
		get{ return this.transitioning; }
		set{ this.transitioning = value; }
	}


	private static float defaultProjectileSpeed = 1250;
	public float DefaultProjectileSpeed
	{
		get
		{
            return Global.defaultProjectileSpeed;
		}
	}


	/// <summary>
	/// The field initializer copies the static default, so each Global starts with a projectile
	/// speed of 1250.
	/// </summary>
	private float projectileSpeed = Global.defaultProjectileSpeed;
	public float ProjectileSpeed
	{
		get{ return this.projectileSpeed; }
	}

	/// <summary>
	/// True from DoWhiskey until StopWhiskey has finished ramping time back to normal.
	/// </summary>
	private bool whiskeyMode;
	public bool IsWhiskeyMode
	{
		get
		{
			return whiskeyMode;
		}
	}

	private bool paused;
	public bool Paused
	{ 
		get{ return paused; } 
	}

	/// <summary>
	/// User pauses also show the cursor, blur the camera and pause audio; System pauses only stop
	/// time.
	/// </summary>
	public enum PauseSourceEnum { User, System }
	private PauseSourceEnum pauseSource; 
	public PauseSourceEnum PauseSource
	{
		get{ return pauseSource; }
	}


	/// <summary>
	/// Time scale to return to after a pause; Start applies it, DoWhiskey and StopWhiskey change it
	/// and Unpause restores it, so a pause taken during whiskey mode resumes at the slowed rate.
	/// </summary>
	private float baseTimeScale = 1;
	public float BaseTimeScale
	{
		get{ return baseTimeScale; }
		set{ baseTimeScale = value; }
	}

	#endregion

	#region GUI

	private float guiScale = 1f;
	public float GUIScale
	{
		get{ return this.guiScale; }
	}

	#endregion

	#region Images
	[Header("Shader References")]
	public Shader vortexShader;
	public Shader motionBlurShader;

    public Shader blurShader;
	
	[Header("Texture References")]
	public Texture2D cursor;

	/// <summary>
	/// When set, ApplyGravity zeroes both physics engines and the gravity field instead of scaling
	/// them.
	/// </summary>
	public bool zeroGravity;
	#endregion
	#region Game Objects

	[Tooltip("Is this scene a menu?")]
	[Header("General")]
	public bool isMenu;
	public GameObject playerArchetypeGameObject; // cloned for each player
	public Vendor vendor;

	[Tooltip("Prefab to spawn when ground hit. Assumed to be in object pool.")]
	public GameObject groundHitPrefab;

	#endregion
	#region Game Mechanics

	/// <summary>
	/// Finds the scene's Global with FindObjectOfType and caches it; if none exists it logs a
	/// warning and still returns null.
	/// </summary>
	public static Global Instance{
		get{
			if (instance == null) {
				instance = FindObjectOfType<Global>();
				if (instance == null) {
					Debug.LogWarning ("Instance is null");
				}
			}
			return instance;
		}
	}

	#endregion
	#region Audio
	[Header("Audio")]
	public MusicSync musicSync;
	public AudioMixerSnapshot mixerSnapshot;
	public AudioMixer mixer;
	#endregion
    #region Debugging
    [Header("Debug Attributes")]
	public DebugAttributes debugAttributes;
	/// <summary>
	/// Serializable so its fields and their default values can be edited in the Inspector.
	/// </summary>
	[Serializable]
	public class DebugAttributes {
		public Badass badass = Badass.Army;
		public int score;
		public int lives = 99;
		public int coins = 999;
		public int whiskey = 9;
		public int shields = 9;
		public bool weaponShield;
		public StateManager.Difficulty difficulty = StateManager.Difficulty.Normal;
		public StateManager.GameModeEnum gameMode;
		public InputType inputType = InputType.KeyboardMouse;
        public bool singlePlayer = true;
		public bool movieMode;
		public Vector2 offset;
	}
	#endregion

	[HideInInspector]
	public Player[] players;
	[HideInInspector]
	public AudioManager audioManager;
	/// <summary>
	/// Saved at Start so RefreshBrightness multiplies from the original value; an intensity of 2
	/// with brightness 0.5 gives a light of 1.
	/// </summary>
	private float initialLightIntensity;

	[HideInInspector]
	public float brightness = 1f;
	[HideInInspector]
	public float filmGrain = 0.5f;

	
	public void ScreenChange ()
	{
		// A height of 720 pixels is scale 1, so a 1080-pixel screen gives 1.5 and a 360-pixel one
		// 0.5.
		this.guiScale = Screen.height / 720f;
		if (Debug.isDebugBuild) {
			Debug.Log ("GUI Scale: " + this.guiScale);
		}
	}

	/// <summary>
	/// Second pass after InitializePlayerGameObject; it is what turns on the clones for players 2
	/// and up, which were left inactive, and hands each player its attributes.
	/// </summary>
	private void InitPlayerGameObject(int playerNum) {
		if (this.players [playerNum - 1] == null) {
			// Initializing because we are jumping directly to the level and not going through firstScene
			return;
		}

		PlayerAttributes attrs = StateManager.Instance.GetPlayerAttributes (playerNum);
		// Lives of -1 or lower mark a player as out; zero lives still counts as present.
		if (attrs.active && attrs.lives >= 0) {
            // There are active player attributes, enable the game object
            this.players [playerNum - 1].gameObject.SetActive (true);
            this.players[playerNum-1].Init(attrs);
		}
	}

	/// <summary>
	/// AudioListener.pause is process-wide, so a pause left over from the previous scene would keep
	/// this scene silent until cleared here.
	/// </summary>
	void Awake () {
		Debug.Log ("Global Awake");
		if (AudioListener.pause) {
			AudioListener.pause = false;
		}
	}

	/// <summary>
	/// Player 1 uses the archetype object already in the scene; each later player is a clone of it
	/// with its CC2DTriggerHelper child removed, left inactive for InitPlayerGameObject. Both paths
	/// then load animator, arm, head and jetpack art named after attrs.badass from Resources.
	/// </summary>
	private void InitializePlayerGameObject(int playerNum) {
		PlayerAttributes attrs = StateManager.Instance.GetPlayerAttributes(playerNum);
		GameObject player;
		Player playerClass;
		if (playerNum > 1) {
			if (Debug.isDebugBuild) {
				Debug.Log ("Initialize player " + playerNum);
			}
			Vector3 playerPos = new Vector3 (playerArchetypeGameObject.transform.position.x, 
                                             playerArchetypeGameObject.transform.position.y, -0.0025f * playerNum);
			player = (GameObject) Instantiate (playerArchetypeGameObject, playerPos, Quaternion.identity);
			
			if (player.GetComponentInChildren<CC2DTriggerHelper> ()) {
				Destroy (player.GetComponentInChildren<CC2DTriggerHelper> ().gameObject);
			}

			playerClass = player.GetComponent<Player> ();
            if (playerClass != null) {
			    playerClass.playerNum = playerNum;
            }
			player.name = "Player" + playerNum;
            
			// Shifts left by 1.2 sprite widths per extra player; for a sprite 40 units wide,
			// player 2 moves 48 units and player 3 moves 96.
			player.transform.Translate (new Vector2 (-player.GetComponent<SpriteRenderer> ().bounds.size.x * (playerNum - 1) * 1.2f, 0));
			player.SetActive (false);
		} else {
            if (Debug.isDebugBuild) {
                Debug.Log("Initialize player 1");
            }
			player = playerArchetypeGameObject;
			playerClass = playerArchetypeGameObject.GetComponent<Player> ();
		}
		if (Debug.isDebugBuild) {
			Debug.Log ("Type of badass: " + attrs.badass);	
		}

		// The path comes from the enum name, so a badass of Army loads
		// Animations/Army/ArmyController.
		player.GetComponent<Animator> ().runtimeAnimatorController = (RuntimeAnimatorController) Resources.Load ("Animations/"+attrs.badass+"/"+attrs.badass+"Controller", typeof(RuntimeAnimatorController));

		// Searches inactive children too, so the arm is found while a clone is still disabled; the
		// player object needs at least one PlayerArm child for index 0 to exist.
		GameObject playerArm = player.GetComponentsInChildren<PlayerArm> (true) [0].gameObject;
		((SpriteRenderer)playerArm.GetComponent<Renderer>()).sprite = (Sprite)Resources.Load ("Sprites/" + attrs.badass + "-badass-arm",typeof(Sprite));

        // Jetpack players get their own head sprite, so for Army the path becomes
        // Sprites/Army-head-jetpack instead of Sprites/Army-head.
        string headName = "-head";
        if (playerClass.hasJetpack)
        {
            headName += "-jetpack";
        }
        playerClass.head.GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("Sprites/" + attrs.badass + headName, typeof(Sprite));

        if (playerClass.jetpack)
        {
            playerClass.jetpack.GetComponent<SpriteRenderer>().sprite = (Sprite)Resources.Load("Sprites/" + attrs.badass + "-jetpack", typeof(Sprite));
        }
		
		// Stored at number minus one, so Start must size players before calling this.
		players [playerNum - 1] = playerClass;
	}
	
	// gravity needs to be handled independent of Unity in general
	public void ApplyGravity () {
		if (this.zeroGravity) {
			this.gravity = 0;
			Physics2D.gravity = Vector2.zero;
			Physics.gravity = Vector2.zero;
		} else {
			// The zero-gravity branch overwrites the gravity field, but this branch rebuilds it
			// from initialGravity, so turning zeroGravity off restores it.
			Physics2D.gravity = Global.initialPhysicsGravity * gravityModifier;
			// With a captured Physics.gravity of (0, -9.81, 0) and modifier 1, Physics2D gets
			// -9.81 and Physics about -32.7.
			Physics.gravity = Global.initialPhysicsGravity * gravityModifier * 3.333f;
			this.gravity = Global.initialGravity * gravityModifier;
		}
	}

	void Start () {
		Time.timeScale = BaseTimeScale;
		// Setup sits in try so that even if it throws, the finally block still starts
		// LivingPlayerCheck in gameplay scenes and subscribes the detach handler.
		try {
			// Created for each scene and given the mixer here, before Initialize runs at the end
			// of the try; FadeOutMusic depends on it.
			this.audioManager = ScriptableObject.CreateInstance<AudioManager>();
			this.audioManager.mixer = this.mixer;
			this.audioManager.mixerSnapshot = this.mixerSnapshot;

			if (Debug.isDebugBuild) {
				Debug.Log ("Global Start");
			}
			ScreenChange ();
			if (!isMenu) {
				// Initialize all the player gameObjects
				PlayerAttributes[] playerAttrs = StateManager.Instance.GetPlayerAttributes();
				if (StateManager.Instance.GameMode == StateManager.GameModeEnum.Adventure) {
					// If we are in adventure mode, reset inactive players lives
					for (int playerNum = 1; playerNum <= playerAttrs.Length; playerNum++) {
						PlayerAttributes attrs = playerAttrs [playerNum - 1];
						if (attrs.lives < 0) {
							StateManager.Instance.ResetActivePlayerAttributes (playerNum);	
						}
					}
				}

                if (!initialized)
                {
                    Global.initialPhysicsGravity = Physics.gravity;
                    Global.initialGravity = this.gravity;
                    initialized = true;
                }
				this.ApplyGravity();


				if (this.playerArchetypeGameObject == null) {
					Debug.LogError ("Player archetype is null, can't initialize Global.");
				} else {
					PlayerAttributes[] attrsArray = StateManager.Instance.GetPlayerAttributes();
					this.players = new Player[attrsArray.Length];
					for (int i = 1; i< attrsArray.Length+1; i++) {
						if (attrsArray[i-1].active) {
							this.InitializePlayerGameObject (i);
	                        attrsArray[i - 1].levelStats = new PlayerStats();
	                        StateManager.Instance.SetPlayerAttributes(i, attrsArray[i-1]);
						} else {
	                        if (Debug.isDebugBuild) {
							    Debug.Log ("Player " + i + " is inactive");
						    }
	                    }
					}
				}

				// Runs after the creation loop so every clone exists; InitPlayerGameObject skips
				// the null slots of inactive players.
				for (int i = 0; i < this.players.Length; i++) {
					this.InitPlayerGameObject (i+1);
				}

				this.HideCursor ();

				
				// Each listed prefab missing from the pool by name is loaded from
				// Resources/PooledPrefabs, and a new array is assigned only if something was
				// added.
				if(ObjectPool.instance) {
					List<GameObject> prefabs = new List<GameObject>(ObjectPool.instance.objectPrefabs);
					bool changes = false;
					string[] prefabStrings = new string[]{"Shot",
                        "EnemyShot", "SmallBlood", "FlamethrowerShot", "LaserShot", "RocketWarning",
						"CoinSilver", "CoinGold", "CrateHit"};
					foreach (string s in prefabStrings) {
						// Add important prefabs that may not be in the pool
						if (!prefabs.Find(delegate(GameObject p) {
							return p.name == s;
						})) {
							prefabs.Add(Resources.Load<GameObject>("PooledPrefabs/" + s));
							changes = true;	
						}
					}
					if (changes) {
						ObjectPool.instance.objectPrefabs = prefabs.ToArray();	
					}
				} else {
					Debug.LogWarning("No instance of ObjectPool");
				}

				this.gameObject.AddComponent<ZSorter> ();
			} else if (Application.loadedLevelName != "Intro" && Application.loadedLevelName != "Ending" && Application.loadedLevelName != "Credits" && Application.loadedLevelName != "Stats" && Application.loadedLevelName != "FinalStats" && StateManager.Instance.MenuInputType != InputType.Joystick) {
				Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
				Cursor.visible = true;
			} else {
				Cursor.visible = false;
			}

			// Sets up the camera fade overlay that FadeToLevel later animates.
			iTween.Init(this.gameObject);
			iTween.CameraFadeAdd();

			// Brightness is applied only when this object has a Light; the starting intensity is
			// saved first so later refreshes multiply from it.
			if (this.GetComponent<Light> () != null) {
				this.initialLightIntensity = this.GetComponent<Light> ().intensity;
				this.brightness = StateManager.Instance.Brightness;
				this.RefreshBrightness ();
			}
	
			this.filmGrain = StateManager.Instance.FilmGrain;
			this.RefreshFilmGrain ();
			this.audioManager.Initialize();
		}
		finally {
			if(!isMenu)
				StartCoroutine(LivingPlayerCheck());
			
            // Subscribed when there is more than one player or player 1 uses a joystick; OnDestroy
            // removes it again.
            if (!StateManager.Instance.IsSinglePlayer || StateManager.Instance.GetPlayerAttributes(1).input.inputType == InputType.Joystick)
			{
	            InputManager.OnDeviceDetached += OnDeviceDetached;
			}
		}
	}

	void OnDeviceDetached(InputDevice device)
	{
		if (Debug.isDebugBuild) {
			Debug.Log (string.Format ("InputDevice with name {0} detached", device.Name));
		}
		// Only pauses gameplay that is not already paused, and Pause() makes it a user pause, so
		// the blur and cursor appear.
		if (!this.paused && !this.isMenu) {
			Global.instance.Pause();
		}
	}

	/// <summary>
	/// The detach handler goes with this scene's Global, so it never pauses a later scene.
	/// </summary>
	void OnDestroy()
	{
		InputManager.OnDeviceDetached -= OnDeviceDetached;
	}


	public void Pause() {
        // User pauses are ignored in the ActIntro scene, including those caused by focus loss or a
        // detached device.
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "ActIntro")
            return;
		this.Pause(PauseSourceEnum.User);
	}

	public void Pause(PauseSourceEnum source) {
		// Repeat calls have no effect and keep the first call's source, so a System pause is not
		// turned into a User pause by a later call.
		if (this.paused)
			return;

        this.paused = true;
        this.pauseSource = source;
        Time.timeScale = 0f;
        // Movie mode skips the cursor and blur but still stops time and, for user pauses, audio.
        if (!StateManager.Instance.MovieMode) {
			if (this.pauseSource == PauseSourceEnum.User) {
	            Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
	            if (StateManager.Instance.MenuInputType != InputType.Joystick) {
	                Cursor.visible = true;
	            }
	            GameObject cameraGO = GameObject.FindGameObjectWithTag("MainCamera");
	            // Blur is added only when missing, since Unpause destroys it; the camera must be
	            // tagged MainCamera.
	            if (cameraGO.GetComponent<Blur>() == null) {
	                Blur blurScript = cameraGO.AddComponent<Blur>();
	                blurScript.blurShader = this.blurShader;
	            }
			}
        }
        if (this.PauseSource == PauseSourceEnum.User) {
            AudioListener.pause = true;
        }
    }

	void HideCursor()
	{
        // A single keyboard-and-mouse player gets the custom cursor with its hotspot at the
        // texture centre, so a 32 by 32 texture gives (16, 16); every other setup hides the
        // cursor.
        if (StateManager.Instance.IsSinglePlayer && StateManager.Instance.GetPlayerAttributes(1).input.inputType == InputType.KeyboardMouse) {
            if (this.cursor != null)
            {
                if (Debug.isDebugBuild) {
                    Debug.Log("Setting cursor");
                }
                Cursor.SetCursor(this.cursor, new Vector2(cursor.width / 2, cursor.height / 2), CursorMode.ForceSoftware);
                Cursor.visible = true;
            }
            else
            {
                Debug.LogError("Missing cursor texture");
            }
        }
        else
        {
            if (Debug.isDebugBuild) {
                Debug.Log("Hiding cursor");
            }
            Cursor.visible = false;
        }
    }

	/// <summary>
	/// Restores baseTimeScale rather than 1, so whiskey slow-motion carries on after a pause; the
	/// stored source decides whether the blur and audio pause are undone.
	/// </summary>
	public void Unpause() {
		this.paused = false;
        this.HideCursor();
		Time.timeScale = this.baseTimeScale;
        if (!StateManager.Instance.MovieMode) {
			if (this.pauseSource == PauseSourceEnum.User) {
	            GameObject cameraGO = GameObject.FindGameObjectWithTag("MainCamera");
	            Destroy(cameraGO.GetComponent<Blur>());
			}
        }
        if (this.pauseSource == PauseSourceEnum.User) {
            AudioListener.pause = false;
        }
    }

	/// <summary>
	/// Checked once per second, so a fade starts up to a second after the last player dies. It
	/// keeps looping while the fade runs, but starts no second fade.
	/// </summary>
	private IEnumerator LivingPlayerCheck() {

		while(true) {
			
			// Competition goes to GameOver; other modes reset players, then City and Challenge
			// retry the same level while every other level goes to Vendor with this level recorded
			// as the next one.
			if (StateManager.Instance.GetLivingPlayerCount () == 0 && !this.transitioning) {
				if (StateManager.Instance.GameMode == StateManager.GameModeEnum.Competition) {
					FadeToLevel("GameOver", 2f);
				} else {
					StateManager.Instance.ResetActivePlayerAttributes ();
					if (Application.loadedLevelName == "City" || StateManager.Instance.GameMode == StateManager.GameModeEnum.Challenge) {
						// Retry
						FadeToLevel (Application.loadedLevelName, 2f);
					} else {
						// Go back to last level (vendor)
						StateManager.Instance.SetNextLevel (Application.loadedLevelName);
						FadeToLevel ("Vendor", 2f);
					}
				}
			}
			yield return new WaitForSeconds(1);
		}
	}

	/// <summary>
	/// A slot counts when it is non-null and its own game object is active; activeSelf ignores
	/// whether a parent is active.
	/// </summary>
	public Player[] GetActivePlayers() {
		return Array.FindAll(this.players, delegate(Player p) {
			return p!= null && p.gameObject.activeSelf;
		});
	}

	/// <summary>
	/// With excludeDying set, players whose Dying flag is on are left out as well.
	/// </summary>
	public Player[] GetActivePlayers(bool excludeDying) {
		if (excludeDying) {
			return Array.FindAll(this.players, delegate(Player p) {
				return p!= null && p.gameObject.activeSelf && !p.Dying;
			});
		} else {
			return Array.FindAll(this.players, delegate(Player p) {
				return p != null && p.gameObject.activeSelf;
			});
		}
	}

	/// <summary>
	/// Searches only active players, so an inactive or unused number returns null.
	/// </summary>
	public Player GetPlayerByNum(int playerNum) {
		foreach (Player player in this.GetActivePlayers()) {
			if (player.playerNum == playerNum) {
				return player;
			}
		}
		return null;
	}

	/// <summary>
	/// Skips dying players and those whose attributes are inactive or have negative lives; the
	/// strict comparison keeps the earlier player on equal distance, and null comes back when none
	/// qualify.
	/// </summary>
	public Player GetClosestPlayer(Vector2 position) {
		Player closest = null;

		foreach (Player player in this.GetActivePlayers()) {
			
			if (player.Dying) {
				continue;	
			}
			if (!player.Attributes.active || player.Attributes.lives < 0) {
				continue;	
			}
			if (closest == null) {
				closest = player;
			} else if (Vector2.Distance (position, (Vector2)player.transform.position) < Vector2.Distance (position, (Vector2)closest.transform.position)) {
				closest = player;
			}
            


		}

		return closest;
	}

	
	/// <summary>
	/// Halves time, adds motion blur and a vortex to the main camera, and switches to the Psychotic
	/// Verb snapshot when the mixer has one; StopWhiskey undoes this.
	/// </summary>
	public void DoWhiskey() {
		whiskeyMode = true;
		GameObject cameraGO = GameObject.FindGameObjectWithTag("MainCamera");
		MotionBlur motionBlurScript = cameraGO.AddComponent<MotionBlur>();
		motionBlurScript.shader = this.motionBlurShader;
		Vortex vortexScript = cameraGO.AddComponent<Vortex>();
		vortexScript.angle = 10;
		vortexScript.shader = this.vortexShader;
		if (this.mixer && this.mixer.FindSnapshot("Psychotic Verb")) {
			this.mixer.FindSnapshot("Psychotic Verb").TransitionTo(0.1f);
		}

		this.baseTimeScale = 0.5f;
		Time.timeScale = this.baseTimeScale;
		StartCoroutine(StopWhiskey());
	}

	private IEnumerator StopWhiskey()
	{
		// WaitForSeconds counts scaled time, so at the 0.5 scale these 5 seconds take about 10
		// real seconds.
		yield return new WaitForSeconds(5);
		float intensity = 0.5f;

		// Climbs from 0.5 in steps of 0.025 every 0.1 scaled seconds, about 21 steps; float
		// rounding decides whether 1 is reached inside the loop, and the lines after it set
		// exactly 1.
		while (intensity <= 1f) {
			Time.timeScale = intensity;
			this.baseTimeScale = intensity;
			yield return new WaitForSeconds(0.1f);
			intensity += 0.025f;
		}
		this.whiskeyMode = false;
		this.baseTimeScale = 1;
		Time.timeScale = this.baseTimeScale;
		GameObject cameraGO = GameObject.FindGameObjectWithTag("MainCamera");
		Destroy(cameraGO.GetComponent<MotionBlur>());
		Destroy(cameraGO.GetComponent<Vortex>());
		// Returns the mixer to the snapshot assigned in the Inspector.
		if (this.mixer && this.mixerSnapshot) {
			this.mixerSnapshot.TransitionTo(0.1f);
		}
	}
	public void RefreshBrightness ()
	{
		if (this.GetComponent<Light> () != null) {
			this.GetComponent<Light> ().intensity = this.initialLightIntensity * this.brightness;
		}
	}
	/// <summary>
	/// Has an effect only when the main camera carries NoiseAndGrain, which ImageEffectsManager
	/// adds when grain is on.
	/// </summary>
	public void RefreshFilmGrain() {
		GameObject cameraGO = GameObject.FindGameObjectWithTag("MainCamera");
		if (cameraGO != null && cameraGO.GetComponent<NoiseAndGrain>() != null) {
			cameraGO.GetComponent<NoiseAndGrain>().generalIntensity = this.filmGrain;
		}
	}

	/// <summary>
	/// The overlay fades to full over 3 seconds after the delay, then iTween calls LoadLevel on
	/// this object by name, so with a delay of 2 the load starts about 5 seconds of game time
	/// later; renaming LoadLevel would break this.
	/// </summary>
	public void FadeToLevel(string levelName, float delay) {
		this.Transitioning = true;
		Debug.Log ("FadeToLevel: " + levelName);
		Hashtable hash = new Hashtable();
		hash.Add("amount", 1f);
		hash.Add("time", 3f);
		hash.Add("delay", delay);
		hash.Add("oncompletetarget", this.gameObject);
		hash.Add("oncomplete", "LoadLevel");
		hash.Add ("oncompleteparams", levelName);
		iTween.CameraFadeTo(hash);
    }

	public void Rumble() {
		foreach (Player player in this.players) {
			// Only active, enabled players using a joystick are rumbled, each at 0.4.
			if (player != null && player.isActiveAndEnabled && player.Attributes.input.inputType == InputType.Joystick) {
				player.Rumble(0.4f);
			}
		}
	}

	public void OnApplicationFocus( bool focus  )
	{
		// Losing focus makes a user pause; regaining focus does not unpause.
		if (focus == false && !this.paused && !this.isMenu) {
				Global.instance.Pause();
		}
	}

	public void LoadLevel(string levelName) {
		Debug.Log ("LoadLevel: " + levelName);
		Application.LoadLevel (levelName);
	}

	public void FadeOutMusic() {
		StartCoroutine (this.audioManager.FadeOutMusic ());
	}
}
