/*
 * Aims the player's arm from the mouse or a gamepad stick, holds the current Weapon and turns that
 * weapon's OnShoot events into pooled projectiles with sound, rumble, recoil, camera shake and
 * shot statistics. Awake caches the parent Player, the barrel's laser effects and the camera,
 * Start builds the input action set, and Init or GivePickup creates the weapon, where ApplyStats
 * subscribes OnShootDelegate. Each frame Update ticks the weapon and passes shoot presses and
 * releases to its trigger; the weapon then calls OnShootDelegate, which starts DoShoot coroutines
 * that call SpawnProjectile. Update reads weapon and the action set, so Start and Init must have
 * run first.
 */
using UnityEngine;
using System.Collections;
using InControl;

public class PlayerArm : MonoBehaviour {
    public GameObject projectile;
    public GameObject flamethrowerProjectile;
    public GameObject laserProjectile;

    public AudioClip shotClip;
    public AudioClip machineGunClip;
    public AudioClip laserShotClip;
    public AudioClip spreadClip;

    private Weapon weapon;

    public Weapon Weapon {
        get {
            return weapon;
        }
    }

    /// <summary>
    /// Arm angle in degrees, in the arm's own mirrored frame; gamepad aiming in DoShoot rebuilds
    /// the shot direction from it.
    /// </summary>
    private float armAngle;

    public float ArmAngle {
        get {
            return armAngle;
        }
    }

    private Vector3 armEulerAngle = Vector3.right;

    public Vector3 ArmEulerAngle {
        get {
            return armEulerAngle;
        }
    }

    public Transform barrel;

    private Player player;
    private InputType inputType;
    private InputDevice inputDevice;
    private ActionSet inputActionSet;

    private bool visible;
    private GameObject mainCamera;

    public Texture2D cursorTexture;

    /// <summary>
    /// When false, Update releases the trigger and returns before aiming or ticking the weapon.
    /// </summary>
    public bool allowControl = true;

    private ParticleSystem laserParticleSystem;
    private AudioSource laserAudioSource;

    public AudioSource flamethrowerAudio;

    public SpriteRenderer weaponSprite;

    void Awake() {
        // The arm must be a direct child of the Player object, and the barrel must carry the laser
        // ParticleSystem and AudioSource.
        player = transform.parent.GetComponent<Player>();

        laserParticleSystem = barrel.GetComponent<ParticleSystem>();
        laserAudioSource = barrel.GetComponent<AudioSource>();
        if (Debug.isDebugBuild) Debug.Log("FindWithTag: " + GameObject.FindWithTag("MainCamera").name);
        mainCamera = GameObject.FindWithTag("MainCamera");
    }

	// Use this for initialization
	void Start () {
        inputDevice = player.Attributes.input.inputDevice;
        inputType = player.Attributes.input.inputType;

        switch (inputType) {
            case InputType.KeyboardMouse:
                inputActionSet = ActionSet.CreateWithKeyboardBindings();
                break;
            case InputType.Joystick:
                inputActionSet = ActionSet.CreateWithJoystickBindings();
                // In multiplayer each arm is bound to its own player's device; in single player
                // Device is left unassigned.
                if (!StateManager.Instance.IsSinglePlayer) {
                    inputActionSet.Device = inputDevice;
                }
                break;
        }
    }

    public void Init(PlayerAttributes attr) {
        if (Debug.isDebugBuild) Debug.Log("Init player arm " + player.playerNum);
        // Creates a fresh weapon of the same runtime class through its parameterless constructor,
        // so the new weapon starts from that class's defaults and burst mode has to be reapplied
        // from the attributes.
        weapon = (Weapon)System.Activator.CreateInstance(attr.currWeapon.GetType());
        if (weapon is MachineGun && player.Attributes.machineGunBurstMode) {
            weapon.BurstMode = true;
        }
        flamethrowerAudio.Stop();
        ApplyStats();

        // The resource name is the weapon's ToString in lower case, so a weapon that prints as
        // MachineGun loads Sprites/weapon-machinegun; the as cast gives null if no Sprite is
        // found.
        weaponSprite.sprite = Resources.Load("Sprites/weapon-" + weapon.ToString().ToLower(), typeof(Sprite)) as Sprite;
    }

    void SpawnProjectile(Vector2 projDir, float offset) {
        float dmg = weapon.projectileDamage;
        // Whiskey mode adds a flat 0.25 to every projectile's damage, and that bonus also counts
        // toward the laser recoil threshold below.
        if (Global.Instance.IsWhiskeyMode) {
            dmg += 0.25f;
        }

        player.MuzzleFlash();

        // Pistol and machine gun always kick back; the laser only does so once its charged damage
        // passes 1.5, with double the push. A laser at projectileDamage 1.5 under whiskey has dmg
        // 1.75, so recoil is 0.1 × 1.5 × 2 = 0.3 against the shot direction.
        if (weapon is Pistol || weapon is MachineGun || (weapon is LaserGun && dmg > 1.5f)) {
            if ((weapon is LaserGun)) {
                player.QueueRecoil(-projDir * 0.1f * weapon.projectileDamage * 2f);
            } else {
                player.QueueRecoil(-projDir * 0.1f * weapon.projectileDamage);                
            }
        }

        GameObject proj;
        if (weapon is Flamethrower) {
            proj = ObjectPool.instance.GetObjectForType(flamethrowerProjectile.name, false);
            // Pooled flame objects are reused, so the particle system is stopped and replayed to
            // restart its burst from the beginning.
            proj.GetComponent<ParticleSystem>().Stop();
            proj.GetComponent<ParticleSystem>().Play();
        } else if (weapon is LaserGun) {
            proj = ObjectPool.instance.GetObjectForType(laserProjectile.name, false);
        } else {
            proj = ObjectPool.instance.GetObjectForType(projectile.name, false);
        }
        // The sprite takes the arm's z rotation plus the spread offset, turned about the forward
        // axis so it lines up with the rotated direction passed in.
        proj.transform.rotation = Quaternion.AngleAxis(transform.rotation.eulerAngles.z + offset, -Vector3.back);
        Rigidbody2D body = proj.GetComponent<Rigidbody2D>();
        proj.transform.position = barrel.position;
        // Shifts the spawn point sideways by up to one unit either way, perpendicular to the shot
        // direction, so consecutive shots don't line up exactly.
        proj.transform.position += Quaternion.AngleAxis(-90, Vector3.back) * projDir * Random.Range(-1f, 1f);

        if (proj.GetComponent<Projectile>() != null) {
            Projectile p = proj.GetComponent<Projectile>();
            p.sourceGameObject = player.gameObject;
            p.Reset();
            // Only spread shots set direction, and Projectile's sine wobble scales by direction,
            // so a wave only appears on spread projectiles.
            if (weapon is SpreadGun) {
                // if player has upgrade, make wave 
                if (player.Attributes.waveSpread) {
                    p.modifiers.sineIntensity = 10;
                    p.modifiers.sineRate = 10;
                }

                p.direction = projDir;
            }
            // A piercing laser keeps a tenth of its damage for a second hit; dmg 2 leaves 0.2
            // after the first target.
            if (weapon is LaserGun && player.Attributes.piercingLaser) {
                p.extraDamage = dmg * 0.1f;
            }
            // Damage is set after Reset, because Reset restores the prefab's initial damage.
            p.damage = dmg;
        } else if (proj.GetComponent<BatEgg>() != null) {
            BatEgg egg = proj.GetComponent<BatEgg>();
            egg.Reset();
        }

        // Launch speed is the global default times 1.75 times the weapon's multiplier, applied as
        // a single force.
        body.AddForce(projDir * (Global.Instance.DefaultProjectileSpeed * 1.75f * weapon.speedMultiplier));

        proj.transform.localScale = new Vector3(weapon.projectileScale, weapon.projectileScale, weapon.projectileScale);
    }

    IEnumerator DoShoot(float delay, float projectileDamage) {
        if (player.Dying) {
            yield break;
        }
        if (delay > 0) {
            yield return new WaitForSeconds(delay);            
        }
        Vector2 projDir = Vector2.right;
        projDir = player.GetFacingVector();
        // Mouse aim fires straight from the arm toward the cursor; gamepad aim uses the stored arm
        // angle.
        if (inputType == InputType.KeyboardMouse) {
            // convert screen position to world
            Vector3 mousePos = Input.mousePosition;
            // Sets the depth used when projecting the cursor into the world.
            mousePos.z = 10;
            Vector3 mouseWorldPos = Camera.main.ScreenToWorldPoint(mousePos);
            Vector3 dir = mouseWorldPos - transform.position;
            projDir = dir.normalized;
        } else {
            // Adds up to 2° of random jitter each way to the gamepad aim.
            projDir = Quaternion.AngleAxis(armAngle + Random.Range(-2f, 2f), Vector3.forward) * Vector3.right;
            // Mirrors x by the parent's scale, so an arm angle of 30° on a player scaled to -1
            // fires at 150°, toward the side the player faces.
            projDir.x *= transform.parent.localScale.x;
            projDir.Normalize();
        }

        if (weapon is Flamethrower) {
            
        } else if (weapon is LaserGun) {
            // A fuller charge gives a lower pitch: at projectileDamage equal to MAX_CHARGE the
            // pitch is 1.5 - 1 + 0.05 = 0.55. Rumble strength is the charge fraction.
            AudioHelper.PlayClipAtPitch(laserShotClip, transform.position, 1.5f - projectileDamage / LaserGun.MAX_CHARGE + 0.05f);            
            player.Rumble(projectileDamage / LaserGun.MAX_CHARGE, 0.2f);
            if (projectileDamage > 1.5f) {
                ((ICameraFollow)mainCamera.GetComponent(typeof(ICameraFollow))).Shake(projectileDamage / LaserGun.MAX_CHARGE);                
            }
        } else if (weapon is SpreadGun) {
            AudioHelper.PlayClipAt(spreadClip, transform.position, AudioManager.PITCH_RANDOM);
            ((ICameraFollow)mainCamera.GetComponent(typeof(ICameraFollow))).Shake(1);
        } else if (weapon is MachineGun) {
            AudioHelper.PlayClipAt(machineGunClip, transform.position, AudioManager.PITCH_RANDOM);
            player.Rumble(0.25f, 0.2f);
        } else {
            AudioHelper.PlayClipAt(shotClip, transform.position, AudioManager.PITCH_RANDOM);
            player.Rumble(0.3f, 0.2f);
        }

        SpawnProjectile(projDir, 0);
        // update stats
        PlayerAttributes attr = player.Attributes;
        // Counts one shot per DoShoot, so a spread blast counts once and a machine-gun burst
        // counts each round. The attributes are read, incremented and written back through
        // SaveAttributes.
        attr.levelStats.shotsFired++;
        attr.sessionStats.shotsFired++;
        player.SaveAttributes(attr);
        
        // Besides the centre shot, a spread blast fires four more at ±17.5° and ±35° and gets five
        // times the base recoil.
        if (weapon is SpreadGun) {
            player.QueueRecoil(-projDir * 0.1f * projectileDamage * 5f);
            SpawnProjectile(Quaternion.AngleAxis(-35, Vector3.back) * projDir, 35);
            SpawnProjectile(Quaternion.AngleAxis(-17.5f, Vector3.back) * projDir, 17.5f);
            SpawnProjectile(Quaternion.AngleAxis(35, Vector3.back) * projDir, -35);
            SpawnProjectile(Quaternion.AngleAxis(17.5f, Vector3.back) * projDir, -17.5f);
            player.Rumble(0.3f, 0.3f);
        }
	}

    void Update() {
        // The barrel copies the player's scale, so its particles mirror with the facing.
        barrel.localScale = player.transform.localScale;
        
        // While hidden, paused or locked, a held trigger is released, and the weapon isn't ticked,
        // so it can't fire.
        if (!visible || Global.Instance.Paused || !allowControl) {
            if (weapon.IsTriggerDown) {
                StopShooting();                
            }
            return;
        }
        if (weapon == null) Debug.LogWarning("Weapon is null");
        weapon.Update(Time.deltaTime);


        // A dying player's arm is levelled and input is ignored.
        if (player.Dying) {
            armAngle = 0;
            armEulerAngle = Vector2.right;
            transform.localEulerAngles = armEulerAngle;
            return;
        }

        // arm angle/rotation logic
        if (inputType == InputType.KeyboardMouse) {
            // convert screen position to world
            Vector3 mousePos = Input.mousePosition;
            mousePos.z = 10;
            Vector3 mouseWorldPos = Camera.main.ScreenToWorldPoint(mousePos);
            Vector3 dir = mouseWorldPos - transform.position;
            // Multiplying x by the parent's scale measures the angle in the mirrored frame: a
            // cursor straight behind a player scaled to -1 gives an angle of 0, pointing forward.
            float angle = Mathf.Atan2(dir.y, dir.x * transform.parent.localScale.x) * Mathf.Rad2Deg;
            armAngle = angle;
            armEulerAngle = Quaternion.AngleAxis(angle, Vector3.forward).eulerAngles;
        } else {
            // Holding strafe freezes the aim at its last angle.
            if (!inputActionSet.strafe.IsPressed) {
                Vector2 dir = inputActionSet.move;
                // Bracing skips the stick processing, so the aim uses the raw stick vector.
                if (!inputActionSet.brace.IsPressed) {
                    dir = InputManagerOld.ProcessStickInput(dir);
                }

                if (dir != Vector2.zero) {
                    // Abs(x) keeps the angle between -90° and 90°; the left or right side comes
                    // from the player's scale, not from the arm.
                    armAngle = Mathf.Atan2(dir.y, Mathf.Abs(dir.x)) * 180f / Mathf.PI;
                    armEulerAngle = new Vector3(0, 0, armAngle);
                } else {
                    armAngle = 0;
                    armEulerAngle = Vector2.right;
                }
            }
        }
        transform.localEulerAngles = armEulerAngle;

        // input logic
        if (inputActionSet.shoot.WasPressed) {
            // The weapon, not this class, decides when shots happen while the trigger is down; it
            // reports each one through OnShoot.
            weapon.SetTriggerState(true);
        } else if (inputActionSet.shoot.WasReleased) {
            weapon.SetTriggerState(false);
            // stop shooting stream immediately
            if (weapon is LaserGun) {
                // Releasing cuts the laser beam and sound, and the flame sound, at once, without
                // waiting for the weapon.
                laserParticleSystem.emissionRate = 0;
                laserAudioSource.Stop();
            } else if (weapon is Flamethrower) {
                flamethrowerAudio.Stop();
            }
        }
        if (weapon.IsTriggerDown) {
            if (weapon is LaserGun) {
                // The beam is 20 particles per second per damage point, and its pitch is half the
                // damage: damage 2 gives a rate of 40 at pitch 1.
                laserParticleSystem.emissionRate = weapon.projectileDamage * 20;
                laserAudioSource.pitch = weapon.projectileDamage * 0.5f;
                if (!laserAudioSource.isPlaying) {
                    laserAudioSource.Play();
                }
            }
        }
    }

    public void OnShootDelegate() {
        // Runs on each OnShoot event from the weapon. Dying or shielded players don't fire, and a
        // running flame sound is silenced.
        if (player.Dying || player.IsShielded) {
            if (flamethrowerAudio.isPlaying) {
                flamethrowerAudio.Stop();
            }
            return;
        }

        // Burst mode starts burstCount coroutines, the i-th delayed by i × burstRate; 3 rounds at
        // 0.05 fire at 0, 0.05 and 0.1 seconds. Damage is read when the event fires.
        if (weapon is MachineGun && weapon.BurstMode) {
            for (int i = 0; i < weapon.burstCount; i++) {
                StartCoroutine(DoShoot(i * weapon.burstRate, weapon.projectileDamage));
            }
        } else {
            StartCoroutine(DoShoot(0, weapon.projectileDamage));
        }

        if (weapon is Flamethrower && !flamethrowerAudio.isPlaying) {
            flamethrowerAudio.Play();
        }
    }

    void ApplyStats() {
        if (weapon is Pistol) {
            // On the two cave deathmatch levels, dividing by 0.5 doubles the pistol's base
            // rate-of-fire and cool-down values. The player's upgrades below then scale the
            // doubled values.
            if (Application.loadedLevelName == "Cave-DeathMatch" || Application.loadedLevelName == "Cave-DeathMatch2") {
                if (Debug.isDebugBuild) Debug.Log("Cave deathmatch, decreasing pistol stats");
                weapon.baseRateOfFire /= 0.5f;
                weapon.baseCoolDown /= 0.5f;
            }
            weapon.baseRateOfFire *= (100 - player.Attributes.rateOfFire) / 100;
            weapon.baseCoolDown *= (100 - player.Attributes.coolDown) / 100;
        } else if (weapon is Flamethrower) {
            weapon.speedMultiplier = player.Attributes.flamethrowerSpeedMultiplier;
        }

        // Init and GivePickup each call this once per newly created weapon, so each weapon
        // instance is subscribed once.
        weapon.OnShoot += OnShootDelegate;
    }

    public void GivePickup(Pickup pickup) {
        Weapon last = this.weapon;
        // Weapon pickups replace the weapon with a fresh instance; shield, whiskey and health
        // pickups return early and keep the current weapon.
        switch (pickup.pickupType) {
            case Pickup.PickupType.Pistol:
                weapon = new Pistol();
                break;
            case Pickup.PickupType.MachineGun:
                weapon = new MachineGun();
                if (player.Attributes.machineGunBurstMode) {
                    weapon.BurstMode = true;
                }
                break;
            case Pickup.PickupType.SpreadGun:
                weapon = new SpreadGun();
                break;
            case Pickup.PickupType.LaserGun:
                weapon = new LaserGun();
                break;
            case Pickup.PickupType.Flamethrower:
                weapon = new Flamethrower();
                break;
            case Pickup.PickupType.Shield:
                player.AddShieldTime(pickup.value);
                return;
            case Pickup.PickupType.Whiskey:
                player.AddWhiskey();
                return;
            case Pickup.PickupType.Health:
                float mod = 1f;
                // Easy doubles the healing and HardcoreBadass halves it; other levels use it
                // unchanged, so a 10-point pickup heals 20 on Easy.
                switch (StateManager.Instance.DifficultyLevel) {
                    case StateManager.Difficulty.Easy:
                        mod = 2f;
                        break;
                    case StateManager.Difficulty.HardcoreBadass:
                        mod = 0.5f;
                        break;
                }
                player.GiveHealth(pickup.value * mod);
                return;
        }

        // The old weapon's effects are cleared before the new weapon's stats are applied.
        weaponSprite.sprite = Resources.Load("Sprites/weapon-" + weapon.ToString().ToLower(), typeof(Sprite)) as Sprite;
        flamethrowerAudio.Stop();
        laserParticleSystem.emissionRate = 0;
        laserAudioSource.Stop();
        ApplyStats();
        // A held trigger carries over to every new weapon except the laser, so continuous fire
        // isn't interrupted by the pickup.
        if (pickup.pickupType != Pickup.PickupType.LaserGun) {
            // preserve held-down-ness
            weapon.SetTriggerState(last.IsTriggerDown);
        }
        // Passes the new weapon to the Player.
        player.UpdateCurrentWeapon(weapon);
    }

    public void StopShooting() {
        weapon.SetTriggerState(false);

        flamethrowerAudio.Stop();
        laserParticleSystem.emissionRate = 0;
        laserAudioSource.Stop();

        // Also cancels DoShoot coroutines still waiting on a burst delay, so queued rounds never
        // fire.
        StopAllCoroutines();
    }

    void OnBecameVisible() {
        // Visibility gates all aiming and firing in Update.
        visible = true;
    }

    void OnBecameInvisible() {
        visible = false;
        StopShooting();
    }

    void OnMouseEnter() {
        if (inputType == InputType.KeyboardMouse) {
            // Shows the custom cursor only for mouse players, with its hotspot at the texture's
            // top-left corner.
            Cursor.SetCursor(cursorTexture, Vector2.zero, CursorMode.Auto);        
        }
    }

    void OnMouseExit() {
        if (inputType == InputType.KeyboardMouse) {
            Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);        
        }
    }

    public void OnDestroy() {
        StopAllCoroutines();
        if (inputActionSet != null) {
            // Releases the action set built in Start.
            inputActionSet.Destroy();
        }
    }
}
