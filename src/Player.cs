/*
 * Drives one player character: it reads that player's input each frame, turns it into movement,
 * jumping, jetpack flight, shield and item use and animation, and moves a CharacterController2D.
 * Init must run first, because it builds the action set that Update and most helpers read. Every
 * change to the persistent attributes (health, lives, score, coins, shields, whiskey, stats) is
 * written back through StateManager.SetPlayerAttributes. Damage flows from Hit to Kill, which
 * either starts a spinning death that ends in ReadyRespawn or, once lives drop below zero, drops
 * coins and deactivates the object. Respawn then runs through RespawnAt and a blinking
 * invincibility phase. Looping coroutines started in Start watch visibility, quicksand and recent
 * points.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using InControl;
using UnityEngine;

/// <summary>
/// RequireComponent makes Unity add these components, so the GetComponent calls in Awake find an
/// Animator and a CharacterController2D.
/// </summary>
[RequireComponent(typeof(CharacterController2D), typeof(Animator), typeof(Rigidbody2D))]
public class Player : MonoBehaviour
{

    #region Variables
    #region Public

    #region Non-Static

    #region Floats
    /// <summary>
    /// Used twice: as the take-off speed factor in the older jump mode, and as the upper clamp on
    /// vertical velocity in DoMovement.
    /// </summary>
    public float jumpVel = 400f;
    public float runSpeed = 12.5f;
    public float groundDamping = 20f;
    public float inAirDamping = 5f;
    #endregion Floats

    #region Ints
    public int playerNum = 1;
    /// <summary>
    /// Counts completed jumps since the player last touched the ground. DoJumping allows a new jump
    /// while it is below 2, and it is reset when grounded, on respawn and on leaving quicksand.
    /// </summary>
    public int jumpCount = 0;
    #endregion Ints

    #region Nullables
    /// <summary>
    /// Seconds the current held jump has lasted in the newer jump mode. It is null when no jump is
    /// rising, and DoMovement skips gravity while it holds a value.
    /// </summary>
    public float? jumpTime;
    #endregion Nullables

    #region Booleans
    /// <summary>
    /// When false, Update ignores pause, respawn and movement input, but DoMovement and
    /// DoInvincibility still run.
    /// </summary>
    public bool allowControl = true;
    /// <summary>
    /// Picks between a single impulse jump (false) and a variable-height jump that holds upward
    /// speed while the button is held (true).
    /// </summary>
    public bool newJumpMode = true;
    public bool hasJetpack = false;
    #endregion Booleans

    #region GameObjects
    public GameObject deathPrefab;
    public GameObject finalDeathPrefab;
    #endregion GameObjects

    #region Custom Types
    public PlayerState state;
    public AudioClip painClip;
    public AudioClip oneUpClip;
    public AudioClip negativeClip;
    public PlayerAttributes Attributes { get { return persistentAttributes; } }
    #endregion Custom Types
    #region Other
    /// <summary>
    /// Extra displacement per second, applied as its own controller.move call each frame on top of
    /// the normal velocity.
    /// </summary>
    public Vector2 constantVelocity = Vector2.zero;
    #endregion Other
    #endregion Non-Static

    #endregion Public
    #region Private

    #region Non-Static
    /// <summary>
    /// Used under a square root: with movementScale 1, sqrt(650) gives about 25.5 units per second
    /// of upward speed during a held jump.
    /// </summary>
    private const float JUMP_VEL = 650f;
    /// <summary>
    /// Longest time a held jump keeps its upward speed. The minimum is the 0.1 seconds tested in
    /// DoJumping.
    /// </summary>
    private const float JUMP_TIME = 0.2f;
    /// <summary>
    /// Top horizontal speed, and top jetpack vertical speed, before movementScale is applied.
    /// </summary>
    private const float RUN_SPEED = 20f;
    private const float GROUND_DAMPING = 15f;
    private const float IN_AIR_DAMPING = 15f;

    #region Floats
    /// <summary>
    /// Seconds of blinking invincibility after a respawn before DoInvincibility returns the player
    /// to Playing.
    /// </summary>
    private float invincibleTime = 3f;
    private float invincibleCount = 0f;
    #endregion Floats

    #region Booleans
    /// <summary>
    /// True both during the death spin and while waiting for a respawn press. Hit uses it to ignore
    /// damage in both phases.
    /// </summary>
    public bool Dying { get { return state == PlayerState.Dying || state == PlayerState.ReadyToRespawn; } }
    #endregion Booleans

    #region GameObjects
    /// <summary>
    /// Set by Init or SaveAttributes. Every method that changes it pushes it back through
    /// StateManager so the shared copy stays current.
    /// </summary>
    private PlayerAttributes persistentAttributes;
    /// <summary>
    /// Points gained since the last PointsCheck pass. It picks which flavour text appears and is
    /// cleared on each unpaused pass.
    /// </summary>
    private int pointsSinceLastCheck = 0;
    public Quicksand quicksand;
    #endregion GameObjects

    #endregion Non-Static

    #region Static
    /// <summary>
    /// Horizontal input from -1 to 1, set by HandleInput and DoAnimation and read by DoMovement as
    /// a fraction of RUN_SPEED.
    /// </summary>
    [HideInInspector]
    private float normalizedHorizontalSpeed = 0;
    /// <summary>
    /// Vertical counterpart, set only by HandleBraceStrafe while a jetpack is worn.
    /// </summary>
    private float normalizedVerticalSpeed = 0;
    /// <summary>
    /// Static, so it is shared by all players. It stores the frame of the last pause toggle, so two
    /// players pressing pause in one frame toggle it only once.
    /// </summary>
    private static int pauseToggleFrame = -1;
    #endregion Static

    #endregion Private 

    #endregion Variables
    #region Hidden
    [HideInInspector]
    public CharacterController2D controller;
    private Animator animator;
    private RaycastHit2D lastControllerColliderHit;
    /// <summary>
    /// Working velocity for this frame. Update loads it from the controller, the helpers change it,
    /// and DoMovement turns it into a move.
    /// </summary>
    private Vector3 velocity;
    /// <summary>
    /// Set by Unity's visibility callbacks. Movement input and enemy damage only apply while it is
    /// true.
    /// </summary>
    private bool visible;
    /// <summary>
    /// Platform mask saved in Start. Kill clears the mask so the dying body falls through
    /// platforms, and RespawnAt puts this saved mask back.
    /// </summary>
    private LayerMask initialLayerMask;
    private Checkpoint lastCheckpoint;
    private InputType inputType;
    private InputDevice inputDevice;
    private ActionSet inputActionSet;
    /// <summary>
    /// Holds the running rumble coroutine so a new rumble can stop the old one.
    /// </summary>
    private IEnumerator rumbleCo;
    /// <summary>
    /// Non-null while a respawn coroutine is pending. Update checks this so a respawn press cannot
    /// start a second one.
    /// </summary>
    private IEnumerator respawnCo;
    #endregion Hidden

    /// <summary>
    /// Caches components. A child named "PlayerShield" with a Shield component must exist, or Find
    /// returns null and the GetComponent call throws.
    /// </summary>
    void Awake()
    {
        animator = GetComponent<Animator>();
        controller = GetComponent<CharacterController2D>();
        arm = transform.GetComponentInChildren<PlayerArm>();
        shield = transform.Find("PlayerShield").GetComponent<Shield>();
    }

    void Start()
    {
        // The finally block starts the visibility and quicksand loops even if reading the
        // controller or starting PointsCheck throws. The quicksand loop starts only if quicksand
        // is assigned at this point.
        try
        {
            initialLayerMask = controller.platformMask;
            StartCoroutine(PointsCheck());
        }
        finally
        {
            StartCoroutine(TestVisibility());

            if (quicksand)
            {
                StartCoroutine(QuicksandTest());
            }
        }
    }

    // the parameter is the raycastHit
    void onControllerCollider(RaycastHit2D hit)
    {
        // bail out on plain old ground hits cause they arent very interesting
        if (hit.normal.y == 1f)
            return;
    }

    /// <summary>
    /// Facing comes from the sign of localScale.x: a negative scale means the sprite is mirrored to
    /// face left.
    /// </summary>
    public Vector2 GetFacingVector()
    {
        if (transform.localScale.x < 0f)
            return -Vector2.right;
        else
            return Vector2.right;
    }

    void onTriggerEnterEvent(Collider2D col)
    {
    }

    void onTriggerExitEvent(Collider2D col)
    {
    }

    /// <summary>
    /// Binds this player to the input described in the attributes. It must be called before Update,
    /// since Update reads inputActionSet without a null check.
    /// </summary>
    public void Init(PlayerAttributes attr)
    {
        persistentAttributes = attr;
        inputDevice = persistentAttributes.input.inputDevice;
        inputType = persistentAttributes.input.inputType;

        switch (inputType)
        {
        case InputType.KeyboardMouse:
            inputActionSet = ActionSet.CreateWithKeyboardBindings();
            break;
        case InputType.Joystick:
            inputActionSet = ActionSet.CreateWithJoystickBindings();

            // Only logs in debug builds, and only when a device is known.
            if (persistentAttributes.input.inputDevice != null && Debug.isDebugBuild)
            {
                Debug.Log("Player initialized with input device: " + persistentAttributes.input.inputDevice.Name + "\n(" + persistentAttributes.input.inputDevice.Meta + ")");
            }

            // In single player the joystick action set is left unbound to any device. In
            // multiplayer it is tied to this player's own device so players do not share pads.
            if (!StateManager.Instance.IsSinglePlayer)
            {
                if (Debug.isDebugBuild)
                {
                    Debug.Log("Input device assigned to player");
                }
                inputActionSet.Device = inputDevice;
            }
            break;
        }

        // The arm receives the same attributes, for example to set up its weapon.
        var arm = GetComponentInChildren<PlayerArm>();
        arm.Init(attr);
    }

    /// <summary>
    /// Per-frame order matters: grounding resets come first, then pause and stats, then the input
    /// helpers (only while alive, visible and unpaused), and then movement and invincibility, which
    /// always run.
    /// </summary>
    void Update()
    {
        // Caps the frame time at Time.maximumDeltaTime so a long frame cannot move the player too
        // far at once.
        var deltaTime = Mathf.Clamp(Time.deltaTime, Time.deltaTime, Time.maximumDeltaTime);
        // Starts from the controller's own velocity, so collisions from the last move are already
        // applied.
        velocity = controller.velocity;

        Vector2 lastVelocity = velocity;

        // On the ground, falling speed is cleared and the double-jump counters reset.
        if (controller.isGrounded)
        {
            velocity.y = 0;
            jumpCount = 0;
            jumpTime = null;
        }

        if (allowControl)
        {
            // While paused, a pause press only unpauses when the pause was not raised by the
            // system, so the player cannot clear a system pause. A press toggles the pause once a
            // frame, however many players see it.
            if ((inputActionSet.pause.WasPressed || Input.GetKeyDown(KeyCode.Escape)) && pauseToggleFrame != Time.frameCount)
            {
                pauseToggleFrame = Time.frameCount;
                if (!Global.Instance.Paused)
                {
                    Global.Instance.Pause();
                }
                else if (Global.Instance.PauseSource != Global.PauseSourceEnum.System)
                {
                    Global.Instance.Unpause();
                }
            }

            // Play time is copied from the level clock and added to the session clock, but only
            // while the game is running normally.
            if (!Global.Instance.Paused && !Global.Instance.Transitioning)
            {
                persistentAttributes.levelStats.time = Time.timeSinceLevelLoad;
                persistentAttributes.sessionStats.time += deltaTime;

                StateManager.Instance.SetPlayerAttributes(playerNum, persistentAttributes);
            }
            else if (Global.Instance.Paused)
            {
                // Stops all rumble on the active device while paused, since RumbleCo only pauses
                // its own device.
                InputManager.ActiveDevice.StopVibration();
            }
        }

        // A player waiting to respawn (set in ReadyRespawn in multiplayer) stays in place until
        // the respawn button is pressed.
        if (state == PlayerState.ReadyToRespawn && allowControl && respawnCo == null)
        {
            if (inputActionSet.respawn.WasPressed)
            {
                Respawn();
            }
        }
        else if (visible && !Global.Instance.Paused && state != PlayerState.Dying && allowControl)
        {
            // HandleInput reads this stick before DoAnimation, and DoAnimation zeroes
            // normalizedHorizontalSpeed when the stick is centred. The order of these calls
            // matters.
            Vector2 leftStick = InputManagerOld.ProcessStickInput(inputActionSet.move);

            HandleInput(leftStick);
            HandleMouseInput();
            DoAnimation(leftStick, lastVelocity);
            HandleBraceStrafe(leftStick);
            DoJumping(deltaTime);
            HandleItems();
            HandleShield(deltaTime);
        }

        // Runs even while dying or paused, so a dying player keeps falling under gravity.
        DoMovement(deltaTime);
        DoInvincibility(deltaTime);

        if (state != PlayerState.Dying)
        {
            // The head follows the arm's aim within ±15 degrees. The rotation axis flips with the
            // facing sign so mirrored sprites tilt the right way.
            var angle = Mathf.Clamp(arm.ArmAngle, -15f, 15f); // normalized value between -15 and 15
            head.transform.rotation = Quaternion.AngleAxis(angle, Mathf.Sign(transform.localScale.x) * -Vector3.back);
        }
        else
        {
            head.transform.localRotation = Quaternion.AngleAxis(0, Mathf.Sign(transform.localScale.x) * -Vector3.back);
        }
    }

    #region Helper Methods
    #region Movement
    /// <summary>
    /// Sets horizontal speed and, for joysticks, facing. Holding brace without strafe roots the
    /// player on the ground or with a jetpack, and it keeps the earlier speed in mid-air.
    /// </summary>
    private void HandleInput(Vector2 leftStick)
    {
        // While bracing, the raw move value is used in place of the processed stick.
        if (inputActionSet.brace.IsPressed)
        {
            leftStick = inputActionSet.move;
        }

        if (leftStick.x > 0f)
        {
            if (inputActionSet.strafe.IsPressed || !inputActionSet.brace.IsPressed)
            {
                if (hasJetpack)
                {
                    // A jetpack keeps at least half speed: a stick value of 0.2 becomes 0.5, while
                    // 0.8 stays 0.8. Without a jetpack any push gives full speed.
                    normalizedHorizontalSpeed = Mathf.Clamp(leftStick.x, 0.5f, 1f); // set jetpack speed range
                }
                else
                {
                    normalizedHorizontalSpeed = 1;
                }
            }
            else if (inputActionSet.brace.IsPressed)
            {
                if (controller.isGrounded || hasJetpack)
                {
                    normalizedHorizontalSpeed = 0;
                }
            }

            // Only joystick players turn with the stick. Mouse players face the cursor in
            // HandleMouseInput. Strafing without brace keeps the current facing.
            if (inputType == InputType.Joystick)
            {
                if (transform.localScale.x < 0f)
                {
                    if (inputActionSet.brace.IsPressed || !inputActionSet.strafe.IsPressed)
                    {
                        transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
                    }
                }
            }
        }
        else if (leftStick.x < 0f)
        {
            if (inputActionSet.strafe.IsPressed || !inputActionSet.brace.IsPressed)
            {
                if (hasJetpack)
                {
                    normalizedHorizontalSpeed = Mathf.Clamp(leftStick.x, -1f, -0.5f); // set jetpack speed range
                }
                else
                {
                    normalizedHorizontalSpeed = -1;
                }
            }
            else if (inputActionSet.brace.IsPressed)
            {
                if (controller.isGrounded || hasJetpack)
                {
                    normalizedHorizontalSpeed = 0;
                }
            }

            if (inputType == InputType.Joystick)
            {
                if (transform.localScale.x > 0f)
                {
                    if (inputActionSet.brace.IsPressed || !inputActionSet.strafe.IsPressed)
                    {
                        transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
                    }
                }
            }
        }
    }

    private void HandleMouseInput()
    {
        if (inputType == InputType.KeyboardMouse)
        {
            var mousePos = Input.mousePosition;
            mousePos.z = 10f; // The distance between the camera and object
            Vector3 objectPos = Camera.main.ScreenToWorldPoint(mousePos);

            // Flips the sprite whenever the cursor's world x is on the side opposite the current
            // facing.
            if ((objectPos.x < transform.position.x && GetFacingVector() == Vector2.right) ||
                (objectPos.x > transform.position.x && GetFacingVector() != Vector2.right))
            {
                transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
            }
        }
    }

    /// <summary>
    /// Vertical version of HandleInput, used only with a jetpack, with the same minimum of half
    /// speed. A centred stick sets vertical speed to zero, so the jetpack hovers.
    /// </summary>
    private void HandleBraceStrafe(Vector2 leftStick)
    {
        if (hasJetpack)
        {
            if (leftStick.y > 0f)
            {
                if (inputActionSet.strafe.IsPressed || !inputActionSet.brace.IsPressed)
                {
                    if (hasJetpack)
                    {
                        normalizedVerticalSpeed = Mathf.Clamp(leftStick.y, 0.5f, 1f); // set jetpack speed range
                    }
                    else
                    {
                        normalizedVerticalSpeed = 1;
                    }
                }
                else if (inputActionSet.brace.IsPressed)
                {
                    normalizedVerticalSpeed = 0;
                }
            }
            else if (leftStick.y < 0f)
            {
                if (inputActionSet.strafe.IsPressed || !inputActionSet.brace.IsPressed)
                {
                    if (hasJetpack)
                    {
                        normalizedVerticalSpeed = Mathf.Clamp(leftStick.y, -1f, -0.5f); // set jetpack speed range
                    }
                    else
                    {
                        normalizedVerticalSpeed = -1;
                    }
                }
                else if (inputActionSet.brace.IsPressed)
                {
                    normalizedVerticalSpeed = 0;
                }
            }
            else
            {
                normalizedVerticalSpeed = 0;
            }
        }
    }
    #endregion Movement

    #region Other Input
    /// <summary>
    /// The shields attribute is seconds of shield time, drained by frame time while the button is
    /// held.
    /// </summary>
    private void HandleShield(float deltaTime)
    {
        if (inputActionSet.useShield.IsPressed || inputActionSet.useShieldAlt.IsPressed)
        {
            // The shield flashes in its last two seconds. Each held frame also adds to the level
            // and session shield-time stats.
            if (persistentAttributes.shields > 0)
            {
                shield.gameObject.SetActive(true);
                shield.infinte = true;

                if (persistentAttributes.shields < 2)
                {
                    shield.flash = true;
                }
                else
                {
                    shield.flash = false;
                }

                persistentAttributes.shields -= deltaTime;
                persistentAttributes.levelStats.shieldTime += deltaTime;
                persistentAttributes.sessionStats.shieldTime += deltaTime;

                StateManager.Instance.SetPlayerAttributes(playerNum, persistentAttributes);
            }
            else
            {
                // With no shield time left, a fresh press plays the negative clip, and holding the
                // button only keeps the shield hidden.
                if (inputActionSet.useShield.WasPressed || inputActionSet.useShieldAlt.WasPressed)
                {
                    AudioHelper.PlayClip2D(negativeClip, 0.75f);
                }
                else
                {
                    shield.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            shield.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Whiskey is consumed on a press only when any is left and Time.timeScale is exactly 1.
    /// Otherwise the negative clip plays.
    /// </summary>
    private void HandleItems()
    {

        if (inputActionSet.useWhiskey.WasPressed)
        {
            if (persistentAttributes.whiskey > 0 && Time.timeScale == 1f)
            {
                persistentAttributes.whiskey--;
                persistentAttributes.levelStats.whiskeysUsed++;
                persistentAttributes.sessionStats.whiskeysUsed++;

                StateManager.Instance.SetPlayerAttributes(playerNum, persistentAttributes);
                Global.Instance.DoWhiskey();

                // Only player 1's actions update the Steam stat.
                if (playerNum == 1)
                {
                    StartCoroutine(IncrementStat("WhiskeysUsed", 1));
                }
            }
            else
            {
                AudioHelper.PlayClip2D(negativeClip, 0.75f);
            }
        }
    }

    /// <summary>
    /// Reads, increments and stores a Steam user stat. All the work runs at once, and it is a
    /// coroutine only so callers can start it with StartCoroutine.
    /// </summary>
    IEnumerator IncrementStat(string statName, int amount)
    {
        if (SteamManager.Initialized && Steamworks.SteamUser.BLoggedOn())
        {
            int achievedStat;
            if (Steamworks.SteamUserStats.GetStat(statName, out achievedStat))
            {
                // For example, a stored "Deaths" value of 7 becomes 8. StoreStats then uploads the
                // change.
                Steamworks.SteamUserStats.SetStat(statName, achievedStat + amount);

                if (Steamworks.SteamUserStats.StoreStats())
                {
                    if (Debug.isDebugBuild)
                    {
                        Debug.Log("Stored stat: " + statName);
                    }
                }
            }
            else
            {
                Debug.LogError("Failed to retrieve stat: " + statName);
            }
        }
        else
        {
            Debug.LogError(statName + " stat not updated -- Steamworks not initialized or user not logged on");
        }
        yield break;
    }
    #endregion Other Input

    #region Animation and Velocity
    /// <summary>
    /// Chooses the animation for this frame and triggers landing effects. A landing is detected as
    /// being grounded while the animator is still in a settled Jump state; then the thud uses the
    /// vertical speed from before this frame's grounding reset.
    /// </summary>
    private void DoAnimation(Vector2 leftStick, Vector2 lastVelocity)
    {
        if (leftStick.x != 0f)
        {
            if (controller.isGrounded && !hasJetpack)
            {
                if (inputActionSet.strafe.IsPressed || !inputActionSet.brace.IsPressed)
                {
                    // On landing while moving, the walk starts a quarter of the way through its
                    // cycle instead of from the start.
                    if (animator.GetCurrentAnimatorStateInfo(0).IsName("Jump") && !animator.IsInTransition(0))
                    {
                        animator.Play("Walk", -1, 0.25f);
                        GetComponent<PlayerFoley>().Thud(lastVelocity.y);
                        transform.FindChild("FootPuff").GetComponent<ParticleSystem>().Stop();
                        transform.FindChild("FootPuff").GetComponent<ParticleSystem>().Play();
                    }
                    else if (!animator.GetCurrentAnimatorStateInfo(0).IsName("Walk") && !animator.IsInTransition(0))
                    {
                        // If the stick points away from the facing direction (the player is
                        // backing up while aiming), the reverse walk plays.
                        if ((transform.localScale.x < 0f && leftStick.x > 0f) || (transform.localScale.x > 0f && leftStick.x < 0f))
                        {
                            animator.Play("WalkReverse");
                        }
                        else
                        {
                            animator.Play("Walk");
                        }
                    }
                }
                else if (inputActionSet.brace.IsPressed)
                {
                    if (animator.GetCurrentAnimatorStateInfo(0).IsName("Jump") && !animator.IsInTransition(0))
                    {
                        GetComponent<PlayerFoley>().Thud(lastVelocity.y);
                        transform.FindChild("FootPuff").GetComponent<ParticleSystem>().Stop();
                        transform.FindChild("FootPuff").GetComponent<ParticleSystem>().Play();
                    }

                    if (inputActionSet.brace.IsPressed)
                    {
                        animator.Play(Animator.StringToHash("Brace"));
                    }
                    else
                    {
                        animator.Play(Animator.StringToHash("Stand"));
                    }
                }
            }
            else
            {
                animator.Play(Animator.StringToHash("Jump"));
            }
        }
        else
        {
            // This is the only place a centred stick stops horizontal motion. HandleInput itself
            // does not touch the speed at zero input.
            normalizedHorizontalSpeed = 0;

            if (controller.isGrounded || hasJetpack)
            {
                if (!hasJetpack)
                {
                    if (animator.GetCurrentAnimatorStateInfo(0).IsName("Jump") && !animator.IsInTransition(0))
                    {

                        GetComponent<PlayerFoley>().Thud(lastVelocity.y);
                        transform.FindChild("FootPuff").GetComponent<ParticleSystem>().Stop();
                        transform.FindChild("FootPuff").GetComponent<ParticleSystem>().Play();
                    }

                    // A footstep sound plays when standing still is reached from a settled walk.
                    if (animator.GetCurrentAnimatorStateInfo(0).IsName("Walk") && !animator.IsInTransition(0))
                    {
                        GetComponent<PlayerFoley>().Footstep();
                    }
                }

                if (inputActionSet.brace.IsPressed)
                {
                    animator.Play(Animator.StringToHash("Brace"));
                }
                else
                {
                    animator.Play(Animator.StringToHash("Stand"));
                }
            }
        }

        // Walk animations play at the movement speed: full speed at 1, frozen when braced at 0.
        // Other states play at normal speed.
        if (animator.GetCurrentAnimatorStateInfo(0).IsName("Walk") || animator.GetCurrentAnimatorStateInfo(0).IsName("WalkReverse"))
        {
            animator.speed = Mathf.Abs(normalizedHorizontalSpeed);
        }
        else
        {
            animator.speed = 1f;
        }
    }

    /// <summary>
    /// Starts jumps and, in the newer mode, keeps them rising while the button is held.
    /// </summary>
    private void DoJumping(float deltaTime)
    {
        // A jump may start when grounded, after fewer than two jumps (a double jump), or any time
        // while quicksand has reduced movementScale.
        if (controller.isGrounded || jumpCount < 2 || (quicksand && movementScale != 1f))
        {
            if (inputActionSet.jump.WasPressed && !hasJetpack)
            {
                if (!newJumpMode)
                {
                    // Older mode sets a single impulse: sqrt(2 × 400 × 1) is about 28.3 upward at
                    // normal scale, after which gravity takes over.
                    velocity.y = Mathf.Sqrt(2f * jumpVel * movementScale);
                }

                GetComponent<PlayerFoley>().Jump();
                animator.Play(Animator.StringToHash("Jump"));
                // Setting jumpTime to 0 starts the held-jump timer and turns off gravity in
                // DoMovement until the jump ends.
                jumpTime = 0;
            }
        }

        if (newJumpMode)
        {
            if (jumpTime != null)
            {
                // The first 0.1 seconds of rise happen even if the button is released, so a tap
                // still gives a short hop.
                if (inputActionSet.jump.IsPressed || jumpTime <= 0.1f)
                {
                    velocity.y = Mathf.Sqrt(JUMP_VEL * movementScale);
                    jumpTime += deltaTime;

                    // The rise ends after 0.2 seconds held, or at the first frame past 0.1 seconds
                    // without the button. Each end adds one to jumpCount.
                    if (jumpTime > JUMP_TIME || (!inputActionSet.jump.IsPressed && jumpTime >= 0.1f))
                    {
                        jumpCount++;
                        jumpTime = null;
                    }
                }
                else
                {
                    jumpCount++;
                    jumpTime = null;
                }
            }
        }
    }

    /// <summary>
    /// Eases horizontal speed toward its target, applies gravity or jetpack lift, adds constant
    /// motion and queued recoil, then moves the controller once with the final velocity.
    /// </summary>
    private void DoMovement(float deltaTime)
    {
        // Lerp with deltaTime × damping: at 60 fps and damping 15, each frame closes about 25% of
        // the gap to the target speed.
        var damping = controller.isGrounded ? GROUND_DAMPING : IN_AIR_DAMPING;

        // apply horizontal velocity chnages
        velocity.x = Mathf.Lerp(velocity.x, normalizedHorizontalSpeed * RUN_SPEED * movementScale, deltaTime * damping);

        // apply gravity and jumping or ground clamping jump velocity
        if (hasJetpack)
        {
            velocity.y = Mathf.Lerp(velocity.y, normalizedVerticalSpeed * RUN_SPEED * movementScale, deltaTime * damping);
        }
        else if (state != PlayerState.ReadyToRespawn)
        {
            // Gravity is scaled by movementScale and is paused while a newer-mode jump is still
            // rising.
            if (!newJumpMode || jumpTime == null)
            {
                velocity.y += Global.Instance.Gravity * movementScale * deltaTime;
            }

            // Caps falling speed at 5000 and upward speed at jumpVel.
            velocity.y = Mathf.Clamp(velocity.y, -5000f, jumpVel);
        }

        if (constantVelocity != Vector2.zero)
        {
            controller.move(constantVelocity * deltaTime);
        }

        // A queued recoil is used once and then cleared. Bracing without strafing halves it, and
        // without a jetpack its vertical part is cut to a quarter.
        if (recoilForce != null)
        {
            if (inputActionSet.brace.IsPressed && !inputActionSet.strafe.IsPressed)
            {
                recoilForce *= 0.5f;
            }

            if (!hasJetpack)
            {
                recoilForce = new Vector2(recoilForce.Value.x, recoilForce.Value.y * 0.25f);
            }

            // The recoil is scaled by 70: a 0.5-length hit from a projectile adds 35 units per
            // second to velocity.
            velocity += (Vector3)recoilForce * 70;
            recoilForce = null;
        }

        // apply the final movement vector and move the CharacterController2D
        var movement = velocity * deltaTime;
        controller.move(movement);
    }
    #endregion Animation and Velocity

    #region Invincibility
    /// <summary>
    /// Blinks all sprite renderers during invincibility and transitions, and returns the player to
    /// Playing when the blink ends.
    /// </summary>
    private void DoInvincibility(float deltaTime)
    {
        // A playing player who blinked through a transition comes in once more, to be reset.
        if (state == PlayerState.Invincible || Global.Instance.Transitioning || (state == PlayerState.Playing && invincibleCount > 0))
        {
            // No blinking or timing happens in the "ActIntro" level.
            if (Application.loadedLevelName != "ActIntro")
            {
                invincibleCount += deltaTime;

                Color c = gameObject.GetComponent<SpriteRenderer>().material.color;
                // Alpha follows (cos(t × 100) + 1) / 2, swinging between 0 and 1 about sixteen
                // times a second.
                c.a = (Mathf.Cos(invincibleCount * 100) + 1) / 2;

                foreach (Renderer r in GetComponentsInChildren<Renderer>())
                {
                    if (r is SpriteRenderer)
                    {
                        r.material.color = c;
                    }
                }

                // During transitions the blink keeps going but the player stays invincible until
                // it ends; a playing player's blink stops as soon as it ends.
                if (!Global.Instance.Transitioning && (invincibleCount >= invincibleTime || state == PlayerState.Playing))
                {
                    state = PlayerState.Playing;
                    invincibleCount = 0;
                    c = gameObject.GetComponent<SpriteRenderer>().material.color;
                    c.a = 1;
                    foreach (Renderer r in GetComponentsInChildren<Renderer>())
                    {
                        if (r is SpriteRenderer)
                        {
                            r.material.color = c;
                        }
                    }
                }
            }
        }
    }
    #endregion Invincibility
    #endregion Helper Methods

    #region Public Methods

    /// <summary>
    /// Takes a life. It returns early during transitions or while already dying or waiting to
    /// respawn, so one death cannot be counted twice.
    /// </summary>
    public void Kill()
    {
        if (Global.Instance.Transitioning || state == PlayerState.Dying || state == PlayerState.ReadyToRespawn)
            return;

        #region Shield
        // An active shield is told it was hit before the death goes ahead.
        if (shield.isActiveAndEnabled)
        {
            shield.Hit(null);
        }
        #endregion Shield

        // An inactive player has already lost its last life. The warning is logged after the
        // shield step but before any life is taken.
        if (!gameObject.activeSelf)
        {
            Debug.LogWarning("Player was killed when dead");
            return;
        }

        if (playerNum == 1)
        {
            StartCoroutine(IncrementStat("Deaths", 1));
        }

        if (!visible)
        {
            Debug.LogWarning("Player " + playerNum + " was killed while !visible");
        }

        if (Debug.isDebugBuild)
        {
            Debug.Log("Player died");
        }

        persistentAttributes.lives--;
        StateManager.Instance.SetPlayerAttributes(playerNum, persistentAttributes);

        // Lives below zero means the last life is gone: the final-death effect plays, half the
        // coins are dropped, the attributes reset, and the object is deactivated.
        if (persistentAttributes.lives < 0)
        {
            #region Death Prefab
            if (finalDeathPrefab != null)
            {
                Instantiate(finalDeathPrefab, transform.position, Quaternion.identity);
            }
            #endregion Death Prefab

            #region Drop Coins
            // Coins drop only when the player has more than one.
            if (persistentAttributes.coins > 1)
            {
                GameObject go = new GameObject();
                go.name = "Player" + playerNum + "Coins";
                go.transform.position = transform.position;

                // Half the coins are dropped, split into gold and silver pickups. With 23 coins:
                // 11 dropped gives 2 gold and 1 silver, and the player keeps 23 / 2 = 11.
                int coins = persistentAttributes.coins / 2;
                int golds = coins / 5;
                int silvers = coins % 5;

                var coinList = new List<GameObject>();

                for (int i = 0; i < golds; i++)
                {
                    GameObject coin = ObjectPool.instance.GetObjectForType("CoinGold", false);
                    coin.transform.position = transform.position;
                    coin.GetComponent<Coin>().poolOnDestroy = true;
                    coinList.Add(coin);
                }

                for (int i = 0; i < silvers; i++)
                {
                    GameObject coin = ObjectPool.instance.GetObjectForType("CoinSilver", false);
                    coin.transform.position = transform.position;
                    coin.GetComponent<Coin>().poolOnDestroy = true;
                    coinList.Add(coin);
                }

                var spawner = go.AddComponent<Spawner>();
                spawner.spawnPrefab = coinList.ToArray();
                spawner.spawnImmediate = true;

                persistentAttributes.coins = persistentAttributes.coins / 2;
                StateManager.Instance.SetPlayerAttributes(playerNum, persistentAttributes);
            }
            #endregion Drop Coins

            // After the reset, lives is forced to -1. AddPoints and the inactive-object check use
            // this to tell that the player is out.
            persistentAttributes = StateManager.Instance.ResetActivePlayerAttributes(playerNum);
            persistentAttributes.lives = -1;

            StateManager.Instance.SetPlayerAttributes(playerNum, persistentAttributes);
            gameObject.SetActive(false);
        }
        else
        {
            #region Death Prefab
            if (deathPrefab != null)
            {
                Instantiate(deathPrefab, transform.position, Quaternion.identity);
            }
            #endregion Death Prefab

            transform.parent = null;
            jumpTime = null;

            if (Global.Instance.levelNormal.x > 0f) // If the player rotation is normal (e.g. not inverted gravity)
            {
                if (transform.localScale.x < 0f)
                {
                    transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
                }
            }

            // Without weaponShield, death resets the weapon to a Pistol. With it, the current
            // weapon is kept once and the protection is used up, unless the weapon is already a
            // Pistol.
            if (!persistentAttributes.weaponShield)
            {
                persistentAttributes.currWeapon = new Pistol();
                StateManager.Instance.SetPlayerAttributes(playerNum, persistentAttributes);
                arm.Init(persistentAttributes);
            }
            else
            {
                if (!(persistentAttributes.currWeapon is Pistol))
                {
                    persistentAttributes.weaponShield = false;
                    StateManager.Instance.SetPlayerAttributes(playerNum, persistentAttributes);
                }
            }

            state = PlayerState.Dying;

            if (Debug.isDebugBuild)
            {
                Debug.Log("PlayerState.Dying");
            }

            controller.velocity = Vector3.zero;
            normalizedHorizontalSpeed = 0f;
            normalizedVerticalSpeed = 0f;
            animator.Play(Animator.StringToHash("Jump"));

            // A mask of 0 means no platform collisions, so the body drops off screen during the
            // spin.
            controller.platformMask = 0; // Stop colliding with platforms
            arm.StopShooting();

            // iTween spins the body 90 degrees over 2 seconds and then calls ReadyRespawn by name
            // on this object, which continues the respawn chain.
            Hashtable hash = new Hashtable();
            hash.Add("amount", new Vector3(0, 0, 90));
            hash.Add("time", 2f);
            hash.Add("oncomplete", "ReadyRespawn");
            iTween.RotateAdd(gameObject, hash);

            Rumble(0.5f, 0.5f);
        }
    }

    public void UpdateCurrentWeapon(Weapon weapon)
    {
        persistentAttributes.currWeapon = weapon;
        StateManager.Instance.SetPlayerAttributes(playerNum, persistentAttributes);
    }

    /// <summary>
    /// Applies enemy and enemy-projectile damage. A projectile takes its damage value and pushes
    /// the player along its flight direction. Touching an enemy drains 4 health per second, so from
    /// full health (4) continuous contact kills in one second.
    /// </summary>
    public void Hit(GameObject other)
    {
        // Damage is ignored while transitioning, dying or waiting to respawn, or invincible, and
        // from enemies that hit the player off screen.
        if (Global.Instance.Transitioning || Dying || state == PlayerState.Invincible)
            return;

        if ((other.tag == "EnemyProjectile" || other.tag == "Enemy") &&
            state != PlayerState.Invincible && visible)
        {
            if (!shield.isActiveAndEnabled)
            {
                // A new pain sound plays only when no earlier pain clip object is held or that
                // object has been destroyed, so sounds do not stack every frame.
                if (!painClipInst)
                {
                    painClipInst = AudioHelper.PlayClipAt(painClip, transform.position, AudioManager.PITCH_RANDOM);
                }

                var proj = other.GetComponent<Projectile>();
                if (proj)
                {
                    persistentAttributes.health -= proj.damage;
                    QueueRecoil(proj.GetComponent<Rigidbody2D>().velocity.normalized * 0.5f);
                }
                else
                {
                    persistentAttributes.health -= 4f * Time.deltaTime;
                }

                // Each hit starts a new tint coroutine, and the field keeps only the latest one.
                damageCoroutine = DamageEffect();
                StartCoroutine(damageCoroutine);

                // Kill runs while the damage tint is already playing, and the health change is
                // saved afterwards, below.
                if (persistentAttributes.health <= 0f)
                {
                    Kill();
                }
            }
            else
            {
                // With the shield up, the hit goes to the shield and health is unchanged.
                shield.Hit(other);
            }

            StateManager.Instance.SetPlayerAttributes(playerNum, persistentAttributes);
        }
    }
    /// <summary>
    /// Every 0.05 seconds, checks whether either bottom corner of the box collider is still inside
    /// the quicksand collider. If neither is and movement is still scaled, it restores normal
    /// movement and jump counters.
    /// </summary>
    IEnumerator QuicksandTest()
    {
        // The cast requires the first Collider2D to be a BoxCollider2D; a different collider type
        // throws here.
        var bc = (BoxCollider2D)GetComponent<Collider2D>();
        var pos1 = (Vector2)transform.position + new Vector2(bc.offset.x - bc.size.x / 2f, bc.offset.y - bc.size.y / 2f);
        var pos2 = (Vector2)transform.position + new Vector2(bc.offset.x + bc.size.x / 2f, bc.offset.y - bc.size.y / 2f);

        if (!quicksand.GetComponent<Collider2D>().OverlapPoint(pos1) && !quicksand.GetComponent<Collider2D>().OverlapPoint(pos2) && movementScale != 1f)
        {
            jumpCount = 0;
            jumpTime = null;
            movementScale = 1f;
        }

        yield return new WaitForSeconds(0.05f);
        // Repeats by starting a fresh copy of itself instead of looping.
        StartCoroutine(QuicksandTest());
    }

    /// <summary>
    /// Every 3 seconds, shows flavour text for points earned since the last pass: 1000 or more is
    /// "NICE!", 2000 or more "HARDCORE!", 3000 or more "BADASS!" at double size.
    /// </summary>
    IEnumerator PointsCheck()
    {
        var checkFreq = 3f;

        while (true)
        {
            // While paused, the counter is not cleared, so points keep adding up until the next
            // unpaused pass.
            if (Global.Instance.Paused)
            {
                yield return new WaitForSeconds(checkFreq);
                continue;
            }

            string flavourText = string.Empty;

            if (pointsSinceLastCheck >= 3000)
            {
                flavourText = "BADASS!";
            }
            else if (pointsSinceLastCheck >= 2000)
            {
                flavourText = "HARDCORE!";
            }
            else if (pointsSinceLastCheck >= 1000)
            {
                flavourText = "NICE!";
            }

            if (flavourText != string.Empty)
            {
                var pointsColor = Attributes.color;
                var inst = (GameObject)Instantiate(pointsDisplayPrefab, transform.position, Quaternion.identity);
                var tm = inst.GetComponent<TextMesh>();
                // The filter mode is set on the font's shared texture, so it affects all text
                // using that font.
                tm.font.material.mainTexture.filterMode = FilterMode.Point;
                tm.color = pointsColor;
                tm.text = flavourText;

                // Badass text is big
                if (pointsSinceLastCheck >= 3000)
                {
                    tm.fontSize *= 2;
                }
            }

            pointsSinceLastCheck = 0;
            yield return new WaitForSeconds(checkFreq);
        }
    }

    /// <summary>
    /// Unlocks a Steam achievement and stores it, logging an error if Steam is not ready or either
    /// call fails.
    /// </summary>
    IEnumerator SetAchievement(string achievementId)
    {
        if (SteamManager.Initialized && Steamworks.SteamUser.BLoggedOn())
        {
            if (!Steamworks.SteamUserStats.SetAchievement(achievementId))
            {
                Debug.LogError("Set achievement failed");
            }
            else if (!Steamworks.SteamUserStats.StoreStats())
            {
                Debug.LogError("Store stats failed");
            }
        }
        else
        {
            Debug.LogError("SteamManager not initialized");
        }
        yield break;
    }

    /// <summary>
    /// Adds score and stats and grants extra lives. Players already out (lives of -1 or less) get
    /// nothing.
    /// </summary>
    public void AddPoints(int points)
    {
        if (persistentAttributes.lives <= -1)
        {
            Debug.LogWarning("Dead player received points, ignoring");
            return;
        }

        var oneUpPoints = 10000;

        persistentAttributes.levelStats.pointsEarned += points;
        persistentAttributes.sessionStats.pointsEarned += points;
        pointsSinceLastCheck += points;

        // A 1UP is granted when the score passes a multiple of 10,000: from 9,800, adding 500
        // gives 10,300, and 9,800 % 10,000 = 9,800 is greater than 300.
        int newPoints = persistentAttributes.score + points;

        // 1UP each 10,000 points, or 1337 once.
        if ((newPoints % oneUpPoints >= 0 && persistentAttributes.score % oneUpPoints > newPoints % oneUpPoints)
            || (newPoints.ToString().Contains("1337") && !persistentAttributes.obtainedLeetLife))
        {
            // Any new score whose digits contain "1337" also unlocks the achievement and sets a
            // flag so that life is given only once. Crossing both at once still gives one life.
            if (newPoints.ToString().Contains("1337"))
            {
                if (Debug.isDebugBuild)
                {
                    Debug.Log("Player " + playerNum + " got 1337! w007...");
                }
                StartCoroutine(SetAchievement("1337"));
                persistentAttributes.obtainedLeetLife = true;
            }

            AudioHelper.PlayClipAt(oneUpClip, transform.position);
            persistentAttributes.lives++;
        }

        persistentAttributes.score += points;

        StateManager.Instance.SetPlayerAttributes(playerNum, persistentAttributes);
    }

    /// <summary>
    /// Coins are capped at 999, but points and collection stats count the full amount: with 995
    /// coins, collecting 10 leaves 999 coins and still gives 10 points.
    /// </summary>
    public void AddCoins(int coins)
    {
        if (persistentAttributes.coins + coins > 999)
        {
            persistentAttributes.coins = 999;
        }
        else
        {
            persistentAttributes.coins += coins;
        }

        AddPoints(coins);

        persistentAttributes.levelStats.coinsCollected += coins;
        persistentAttributes.sessionStats.coinsCollected += coins;

        StateManager.Instance.SetPlayerAttributes(playerNum, persistentAttributes);
    }
    #region Respawn/Visibility
    /// <summary>
    /// A player waiting to respawn who comes back into view becomes invincible right away.
    /// </summary>
    void OnBecameVisible()
    {
        visible = true;

        if (state == PlayerState.ReadyToRespawn)
        {
            MakeInvincible();
        }
    }

    /// <summary>
    /// Leaving the view does nothing during transitions or when the visibility test is turned off.
    /// In multiplayer, a player who leaves the screen is sent to respawn.
    /// </summary>
    void OnBecameInvisible()
    {
        if (Global.Instance == null || Global.Instance.Transitioning || disableVisbilityTest)
            return;

        if (gameObject == null)
        {
            Debug.LogWarning("Player is null");
        }

        visible = false;

        if (Global.Instance.GetActivePlayers().Length > 1)
        {
            ReadyRespawn();

            if (Debug.isDebugBuild)
            {
                Debug.Log("Respawn from OnBecameInvisible");
            }
        }
    }

    /// <summary>
    /// Restarts the invincibility timer. DoInvincibility then blinks the player and returns it to
    /// Playing after invincibleTime.
    /// </summary>
    private void MakeInvincible()
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log("MakeInvincible");
        }

        invincibleCount = 0f;
        state = PlayerState.Invincible;
    }

    /// <summary>
    /// Restores full health (4). In single player, or while a child ConstantVelocity is active, the
    /// respawn happens right away. Otherwise the player waits for a respawn press in Update.
    /// </summary>
    public void ReadyRespawn()
    {
        persistentAttributes.health = 4f;
        StateManager.Instance.SetPlayerAttributes(playerNum, persistentAttributes);

        if (Debug.isDebugBuild)
        {
            Debug.Log("ReadyRespawn");
        }

        if (StateManager.Instance.IsSinglePlayer || GetComponentInChildren<ConstantVelocity>().isActiveAndEnabled)
        {
            Respawn();
        }
        else
        {
            state = PlayerState.ReadyToRespawn;
        }
    }

    /// <summary>
    /// Deathmatch respawns at this player's "PlayerSpawn" object by number. Other modes use
    /// RespawnPosition.
    /// </summary>
    public void Respawn()
    {
        if (StateManager.Instance.GameMode == StateManager.GameModeEnum.Deathmatch)
        {
            // Requires a scene object named "PlayerSpawn" followed by the player number, for
            // example "PlayerSpawn2".
            respawnCo = RespawnAt(GameObject.Find("PlayerSpawn" + playerNum).transform.position);
            StartCoroutine(respawnCo);
        }
        else
        {
            respawnCo = RespawnAt(RespawnPosition());
            StartCoroutine(respawnCo);
        }
    }
    #endregion Respawn/Visibility

    #region Powerups

    /// <summary>
    /// Shield time is capped at 9 seconds.
    /// </summary>
    public void AddShieldTime(float time)
    {
        if (persistentAttributes.shields + time > 9f)
        {
            persistentAttributes.shields = 9f;
        }
        else
        {
            persistentAttributes.shields += time;
        }

        StateManager.Instance.SetPlayerAttributes(playerNum, persistentAttributes);
    }

    /// <summary>
    /// Whiskey count is capped at 9.
    /// </summary>
    public void AddWhiskey()
    {
        if (persistentAttributes.whiskey + 1 > 9)
        {
            persistentAttributes.whiskey = 9;
        }
        else
        {
            persistentAttributes.whiskey++;
        }

        StateManager.Instance.SetPlayerAttributes(playerNum, persistentAttributes);
    }

    /// <summary>
    /// Health is capped at 4, the same value ReadyRespawn restores.
    /// </summary>
    public void GiveHealth(float value)
    {
        persistentAttributes.health += value;
        if (persistentAttributes.health > 4f)
        {
            persistentAttributes.health = 4f;
        }

        StateManager.Instance.SetPlayerAttributes(playerNum, persistentAttributes);
    }
    #endregion Powerups

    #region Respawn
    /// <summary>
    /// A point is free to spawn at when no collider on the "Ground" layer overlaps it.
    /// </summary>
    private bool IsSafeToSpawn(Vector2 position)
    {
        int layerMask = 1 << LayerMask.NameToLayer("Ground");
        Collider2D collider = Physics2D.OverlapPoint(position, layerMask);

        if (collider)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Starts at the object tagged "Respawn". With gravity and no jetpack, the point is raised one
    /// sprite height. Jetpack players in multiplayer are spread to the left, one sprite width per
    /// player number after the first: player 3 moves two widths.
    /// </summary>
    private Vector2 RespawnPosition()
    {
        var position = (Vector2)GameObject.FindGameObjectWithTag("Respawn").transform.position;

        // If player is grounded, move the respawn position up 1 sprite height
        if (!Global.Instance.zeroGravity && !hasJetpack)
        {
            position.y += GetComponent<SpriteRenderer>().bounds.size.y;
        }
        else if (!StateManager.Instance.IsSinglePlayer && hasJetpack)
        {
            // If player has jetpack, move the respawn position left 1 sprite width per playerNum
            position.x -= GetComponent<SpriteRenderer>().bounds.size.x * (playerNum - 1);
        }
        return position;
    }

    /// <summary>
    /// Retries a blocked respawn after the delay, computing the normal respawn position again.
    /// </summary>
    private IEnumerator DelayedRespawn(float delay)
    {
        yield return new WaitForSeconds(delay);
        respawnCo = RespawnAt(RespawnPosition());
        StartCoroutine(respawnCo);
    }

    /// <summary>
    /// Places the player at the given point, resets motion and rotation, and ends with
    /// invincibility.
    /// </summary>
    IEnumerator RespawnAt(Vector2 position)
    {
        controller.platformMask = initialLayerMask; // Re-enable collision with platforms

        if (Debug.isDebugBuild)
        {
            Debug.Log("RespawnAt: " + position.ToString());
        }

        // Waits a bit if the player must fly and that position is occupied
        if (hasJetpack && !IsSafeToSpawn(position))
        {
            if (Debug.isDebugBuild)
            {
                Debug.Log("Not safe to spawn");
            }
            // During the retry wait respawnCo still holds this coroutine, so the respawn button in
            // Update cannot start another one.
            StartCoroutine(DelayedRespawn(0.25f));
            yield break;
        }

        // Stops the death spin started in Kill before the rotation is reset.
        iTween.Stop(gameObject); // Stop the rotation hashtable
        transform.rotation = Quaternion.identity;

        transform.position = new Vector3(position.x,
                                         position.y,
                                         gameObject.transform.position.z);

        transform.parent = null;

        movementScale = 1f;

        controller.velocity = Vector3.zero;
        jumpCount = 0;
        jumpTime = null;

        if (Debug.isDebugBuild)
        {
            Debug.Log("WaitForEndOfFrame");
        }

        // Velocity is zeroed again after a frame so no motion left from the death carries into the
        // new life.
        yield return new WaitForEndOfFrame();

        controller.velocity = Vector3.zero;

        yield return new WaitForEndOfFrame();
        // Clearing respawnCo last lets a later respawn be started.
        MakeInvincible();

        respawnCo = null;
    }

    /// <summary>
    /// Every 5 seconds, a Playing player whose renderer is off screen is sent to respawn. If no
    /// "Respawn" object exists, one is created at the current position first.
    /// </summary>
    IEnumerator TestVisibility()
    {
        var freq = 5f;

        while (true)
        {
            if (!GetComponent<Renderer>().isVisible && state == PlayerState.Playing)
            {
                if (GameObject.FindGameObjectWithTag("Respawn") == null)
                {
                    var go = new GameObject();
                    go.tag = "Respawn";
                    go.transform.position = transform.position;
                }

                if (!Global.Instance.Transitioning)
                {
                    if (Debug.isDebugBuild)
                    {
                        Debug.Log("Respawn from TestVisibility");
                    }

                    ReadyRespawn();
                }
            }

            yield return new WaitForSeconds(freq);
        }
    }
    #endregion Respawn
    #endregion Public Methods

    /// <summary>
    /// Replaces the attributes and saves them for this player.
    /// </summary>
    public void SaveAttributes(PlayerAttributes attr)
    {
        persistentAttributes = attr;
        StateManager.Instance.SetPlayerAttributes(playerNum, persistentAttributes);
    }

    /// <summary>
    /// Stops every coroutine (rumble, respawn, loops) and any joystick vibration when the object is
    /// disabled, for example on the final death.
    /// </summary>
    public void OnDisable()
    {
        StopAllCoroutines();

        if (inputType == InputType.Joystick)
        {
            // Uses the bound device, or the active device when none is bound (single player).
            var device = inputActionSet.Device != null ? inputActionSet.Device : InputManager.ActiveDevice;
            device.StopVibration();
        }
    }

    public void OnDestroy()
    {
        StopAllCoroutines();

        if (inputType == InputType.Joystick)
        {
            var device = inputActionSet.Device != null ? inputActionSet.Device : InputManager.ActiveDevice;
            device.StopVibration();
        }

        // The action set is destroyed here, after it was last read for the device lookup.
        if (inputActionSet != null)
        {
            inputActionSet.Destroy();
        }
    }

    #region Death
    #region Data Members
    /// <summary>
    /// Speed multiplier for running, jetpack flight, gravity and jump strength. Any value other
    /// than 1 also lets DoJumping start a jump at any time while quicksand is assigned.
    /// QuicksandTest and RespawnAt set it back to 1.
    /// </summary>
    public float movementScale = 1f;
    #endregion

    #region Muzzle Flash
    /// <summary>
    /// Starts a short flash: the body sprites switch to the unlit sprite shader for 0.05 seconds,
    /// and the barrel sprite shows unless the weapon is a Flamethrower.
    /// </summary>
    public void MuzzleFlash()
    {
        muzzleFlashCo = MuzzleFlashCo();
        StartCoroutine(muzzleFlashCo);
    }

    private IEnumerator MuzzleFlashCo()
    {
        var muzzleRenderer = arm.barrel.GetComponent<SpriteRenderer>();

        if (!(arm.Weapon is Flamethrower))
        {
            muzzleRenderer.enabled = true;
        }

        // If either shader cannot be found, the flash stops after only showing the muzzle sprite.
        var def = Shader.Find("Sprites/Default");
        var diff = Shader.Find("Sprites/Diffuse");

        if (!def || !diff)
        {
            yield break;
        }

        foreach (SpriteRenderer r in GetComponentsInChildren<SpriteRenderer>()) // Exclude the shield prefab
        {
            if (!r.gameObject.GetComponent<Shield>())
                r.material.shader = def;
        }

        yield return new WaitForSeconds(0.05f);

        foreach (SpriteRenderer r in GetComponentsInChildren<SpriteRenderer>()) // Exclude the shield prefab
        {
            if (!r.gameObject.GetComponent<Shield>())
                r.material.shader = diff;
        }

        // The muzzle sprite is hidden at the end, with the same Flamethrower case as at the start.
        if (!(arm.Weapon is Flamethrower) || muzzleRenderer.enabled)
        {
            muzzleRenderer.enabled = false;
        }

        muzzleFlashCo = null;
        yield break;
    }
    #endregion Muzzle Flash

    #region Rumbling/Recoil
    /// <summary>
    /// Rumble only acts for joystick players. A new call cuts off any rumble still playing.
    /// </summary>
    public void Rumble(float intensity, float rumbleTime)
    {
        if (inputType != InputType.Joystick)
        {
            return;
        }

        if (rumbleCo != null)
        {
            StopCoroutine(rumbleCo);
        }

        rumbleCo = RumbleCo(intensity, rumbleTime);
        StartCoroutine(rumbleCo);
    }

    /// <summary>
    /// Default rumble length is 0.666 seconds.
    /// </summary>
    public void Rumble(float intensity)
    {
        Rumble(intensity, 0.666f);
    }

    /// <summary>
    /// Only the first recoil queued before DoMovement uses it is kept. Later ones in the same frame
    /// are dropped.
    /// </summary>
    public void QueueRecoil(Vector2 force)
    {
        if (recoilForce == null)
        {
            recoilForce = force;
        }
    }

    /// <summary>
    /// Vibrates the pad along an ease curve and stops it when done or while the game is paused.
    /// </summary>
    private IEnumerator RumbleCo(float intensity, float rumbleTime)
    {
        InputDevice device = inputActionSet.Device != null ? inputActionSet.Device : InputManager.ActiveDevice;

        var elapsedTime = 0f;
        // The curve holds full strength for the first quarter and eases to zero by three quarters,
        // outside its keys it keeps the end values. For 0.5 seconds: full until 0.125, fading to 0
        // at 0.375.
        var curve = AnimationCurve.EaseInOut(0f + (rumbleTime * 0.25f), 1f, rumbleTime - (rumbleTime * 0.25f), 0f);

        while (elapsedTime < rumbleTime)
        {
            if (Global.Instance.Paused)
            {
                device.StopVibration();
            }
            else
            {
                var rumbleValue = (curve.Evaluate(elapsedTime) * intensity);
                device.Vibrate(rumbleValue);
            }

            yield return new WaitForEndOfFrame();
            // Time is added after the end-of-frame wait, so each pass uses the time of the frame
            // just drawn.
            elapsedTime += Time.deltaTime;
        }

        device.StopVibration();
        rumbleCo = null;
    }

    /// <summary>
    /// For damageEffectTime (0.25 seconds), tints sprites red by lowering green and blue to 0 and
    /// raising them back to 1 in 0.1-second steps, rumbling briefly on each step.
    /// </summary>
    private IEnumerator DamageEffect()
    {
        var effectActive = true;
        var startTime = Time.timeSinceLevelLoad;

        while (effectActive)
        {

            if (Time.timeSinceLevelLoad > startTime + damageEffectTime)
            {
                effectActive = false;
            }
            // Each step restarts the 0.2-second rumble, so the rumble lasts as long as the tint.
            Rumble(0.5f, 0.2f);

            foreach (var r in GetComponentsInChildren<Renderer>())
            {
                if (r is SpriteRenderer && r.sharedMaterial.HasProperty("_Color"))
                {
                    var color = r.material.color;
                    // Halfway through, at 0.125 seconds, green and blue are at 0.5.
                    color.g = Mathf.Lerp(0f, 1f, (Time.timeSinceLevelLoad - startTime) / damageEffectTime);
                    color.b = Mathf.Lerp(0f, 1f, (Time.timeSinceLevelLoad - startTime) / damageEffectTime);
                    r.material.color = color;
                }
            }

            yield return new WaitForSeconds(0.1f);
        }
        damageCoroutine = null;
    }
    #endregion

    #region Hidden
    public bool IsShielded { get { return shield.isActiveAndEnabled; } }
    public Checkpoint LastCheckpoint { get { return lastCheckpoint; } set { lastCheckpoint = value; } }
    public bool CanRespawn { get { return true; } }

    /// <summary>
    /// Normal flow: Playing until Kill sets Dying, then ReadyToRespawn or a direct respawn, then
    /// Invincible, then back to Playing.
    /// </summary>
    public enum PlayerState { Invincible, Playing, Dying, ReadyToRespawn }
    public GameObject head;
    public GameObject jetpack;
    public GameObject pointsDisplayPrefab;
    public bool disableVisbilityTest = false;

    Shield shield;
    PlayerArm arm;
    IEnumerator muzzleFlashCo;
    /// <summary>
    /// Null when no recoil is waiting. QueueRecoil fills it and DoMovement uses it up.
    /// </summary>
    Vector2? recoilForce = null;
    /// <summary>
    /// Holds the last pain sound object so Hit can tell whether it still exists.
    /// </summary>
    GameObject painClipInst;
    IEnumerator damageCoroutine = null;
    float damageEffectTime = .25f;
    #endregion
    #endregion
}
