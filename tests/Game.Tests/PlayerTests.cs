/*
 * Plays the level scenes as player 1, and sometimes player 2, with keys, mouse and pads, and
 * asserts movement, shooting, pickups, shields, whiskey, death, respawn and pausing. It then calls
 * Weapon, PlayerArm and Player directly to pin the numbers those behaviours rest on: fire rates,
 * upgrade scaling, pickup amounts, caps and extra lives. Most checks read State's PlayerAttributes
 * through A, so they see what the player has saved rather than the player's live fields.
 */
using System;
using System.Linq;
using InControl;
using UnityEngine;
using UnityEngine.Audio;
using UnityStandardAssets.ImageEffects;
using Xunit;

// The player's jobs through the level scenes, then the rules they rest on.
public class PlayerTests : GameTest
{
	static Player P(int n = 1) { return Global.Instance.GetPlayerByNum(n); }
	static PlayerAttributes A(int n = 1) { return State.GetPlayerAttributes(n); }
	static PlayerArm Arm() { return P().GetComponentInChildren<PlayerArm>(); }
	static bool Anim(string state) { return P().GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state); }
	/// <summary>
	/// Checks only that some AudioSource holds the named clip, not that it is audible.
	/// </summary>
	static bool Playing(string clip) { return UnityEngine.Object.FindObjectsOfType<AudioSource>().Any(s => s.clip != null && s.clip.name == clip); }

	// A level started directly (its slot from the Global's debug attributes: Army, keyboard and mouse, 99 lives,
	// 9 whiskeys, 9 s of shield, 999 coins), aiming right, past the 3 s of spawn invincibility.
	static void Level(string scene = "Tutorial") { Start(scene); Do("mouse 1200 360", "wait 3.1"); }

	// An enemy shot that lands on player 1.
	static void EnemyShot(float damage)
	{
		// The pooled shot appears at the player's position so it hits him. The 0.05 s wait lets
		// the collision and damage run before the test reads health.
		GameObject shot = ObjectPool.instance.GetObjectForType("EnemyShot", false, P().transform.position);
		shot.GetComponent<Projectile>().damage = damage;
		Do("wait 0.05");
	}

	static Pickup Item(Pickup.PickupType type, float value = 0f)
	{
		// A bare Pickup component handed straight to PlayerArm.GivePickup, so amounts can be
		// tested without walking into a placed pickup.
		Pickup p = new GameObject("Item").AddComponent<Pickup>();
		p.pickupType = type;
		p.value = value;
		return p;
	}

	[Fact]
	public void LevelStartCreatesThePlayersTheMenusChose()
	{
		Start("MainMenu");
		Do("click NewGame2", "wait 1", "click Normal", "wait 1", "pad 1 attach", "pad 2 attach", "pad 1 Action1 down", "pad 1 Action1 up",
			"pad 2 Action1 down", "pad 2 Action1 up", "pad 1 Command down", "pad 1 Command up", "wait 1", "click CityButton", "wait 0.5");
		Assert.Equal("City", Scene);
		Player p1 = P(1), p2 = P(2);
		Assert.Equal("Player2", p2.name);
		// Player 2 stands to the left of player 1 and in front of him in z, and only player 1 has
		// the trigger helper.
		Assert.True(p2.transform.position.x < p1.transform.position.x && p2.transform.position.z < 0f);
		Assert.NotNull(p1.GetComponentInChildren<CC2DTriggerHelper>());
		Assert.Null(p2.GetComponentInChildren<CC2DTriggerHelper>());
		Assert.Equal("BikerController", p2.GetComponent<Animator>().runtimeAnimatorController.name);
		Assert.Equal("Biker-head", p2.head.GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal("Army-badass-arm", ((SpriteRenderer)p1.GetComponentInChildren<PlayerArm>().GetComponent<Renderer>()).sprite.name);
		Assert.IsType<Pistol>(p2.GetComponentInChildren<PlayerArm>().Weapon);
		// These pool prefabs must already be registered when the level starts.
		foreach (string name in new[] { "Shot", "EnemyShot", "SmallBlood", "FlamethrowerShot", "LaserShot", "RocketWarning", "CoinSilver", "CoinGold", "CrateHit" })
			Assert.Contains(ObjectPool.instance.objectPrefabs, g => g.name == name);
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<ZSorter>());
		Assert.False(Cursor.visible);
	}

	[Fact]
	public void PlayerRunsBracesAndFacesTheMouse()
	{
		Level();
		Do("key D down", "wait 0.5");
		Assert.True(P().transform.position.x > 5f);
		Assert.True(Anim("Walk"));
		// Left Shift braces: over 0.3 s the player moves less than 0.05 even with D held.
		Do("key LeftShift down", "wait 0.3");
		float braced = P().transform.position.x;
		Do("wait 0.3");
		Assert.InRange(P().transform.position.x - braced, 0f, 0.05f);
		Assert.True(Anim("Brace"));
		// Aiming left flips the player through a negative x scale, so walking right plays the
		// reverse walk.
		Do("key LeftShift up", "key D up", "mouse 100 360", "wait 0.1");
		Assert.True(P().transform.localScale.x < 0f);
		Do("key D down", "wait 0.2");
		Assert.True(Anim("WalkReverse"));
	}

	[Fact]
	public void PlayerJumpsTwiceButNotThrice()
	{
		Level();
		// The first jump clears 4 units and the second climbs more than 3 higher. A third press
		// leaves jumpTime null, and the player falls until landing resets jumpCount to 0.
		Do("tap Space", "wait 0.3");
		float first = P().transform.position.y;
		Assert.True(first > 4f);
		Do("tap Space", "wait 0.3");
		Assert.True(P().transform.position.y > first + 3f);
		Assert.Equal(2, P().jumpCount);
		Do("tap Space", "wait 0.2");
		Assert.Null(P().jumpTime);
		Assert.True(P().controller.velocity.y < 0f);
		Do("wait 2");
		Assert.True(P().controller.isGrounded);
		Assert.Equal(0, P().jumpCount);
	}

	[Fact]
	public void ShotsFlyWhereTheMouseAimsAndHitTheGround()
	{
		Level();
		// Holding fire for 1 s with the pistol counts 3 shots.
		Do("mouse 640 0", "mousebutton 0 down", "wait 1", "mousebutton 0 up");
		Assert.Equal(3f, A().levelStats.shotsFired);
		Assert.NotNull(GameObject.Find("GroundHit"));
		Do("wait 0.5", "mouse 800 720", "mousebutton 0 down", "wait 0.05", "mousebutton 0 up");
		Vector2 v = GameObject.Find("Shot").GetComponent<Rigidbody2D>().velocity;
		// Aiming down and right from above gives a velocity steeper than two to one, with a speed
		// of about 44.
		Assert.True(v.y > 2f * v.x && v.x > 0f);
		Assert.InRange(v.magnitude, 43.5f, 44f);
		Do("wait 0.5", "mouse 1280 540", "mousebutton 0 down", "wait 0.05", "mousebutton 0 up", "wait 0.5");
		Assert.Equal(0f, A().levelStats.enemiesHit);	// the last shot flew through Platform1
	}

	[Fact]
	public void WalkingIntoAWeaponPickupSwapsTheWeapon()
	{
		Level();
		// Walking left for 0.3 s reaches the machine gun pickup and consumes it, while the spread
		// gun stays.
		Do("key A down", "wait 0.3", "key A up", "wait 0.5");
		Assert.IsType<MachineGun>(A().currWeapon);
		Assert.Null(GameObject.Find("PickupMachineGun"));
		Assert.NotNull(GameObject.Find("PickupSpreadGun"));
		Assert.Equal("weapon-machinegun", Arm().weaponSprite.sprite.name);
		Do("mouse 0 360", "mousebutton 0 down", "wait 1", "mousebutton 0 up");
		// The machine gun fires 6 to 8 shots in the same 1 s that gives the pistol 3.
		Assert.InRange(A().levelStats.shotsFired, 6f, 8f);
		Assert.IsType<MachineGun>(A().currWeapon);
	}

	[Fact]
	public void ShieldDrainsBlocksDamageAndTheTrigger()
	{
		Level();
		// Holding the right button for 0.5 s drains the shield from 9 to about 8.5.
		Do("mousebutton 1 down", "wait 0.5");
		Assert.True(P().IsShielded);
		Assert.InRange(A().shields, 8.4f, 8.6f);
		// A 2-damage shot leaves health at its full 4, and the trigger fires nothing while
		// shielded.
		EnemyShot(2f);
		Assert.Equal(4f, A().health);
		Do("mousebutton 0 down", "wait 0.1", "mousebutton 0 up");
		Assert.Equal(0f, A().levelStats.shotsFired);
		Do("mousebutton 1 up", "wait 0.1");
		Assert.False(P().IsShielded);
		A().shields = 0f;
		// With no shield left the shield does not come up, and a negative sound plays instead.
		Do("mousebutton 1 down");
		Assert.False(P().IsShielded);
		Assert.True(Playing("negative"));
	}

	[Fact]
	public void WhiskeySlowsTimeForAWhile()
	{
		Level();
		// One whiskey halves the time scale, adds the blur and vortex effects and switches the
		// mixer snapshot. A second tap while it lasts does not use another bottle.
		Do("tap B");
		Assert.Equal(0.5f, Time.timeScale);
		Assert.Equal(8, A().whiskey);
		Assert.NotNull(Camera.main.GetComponent<MotionBlur>());
		Assert.NotNull(Camera.main.GetComponent<Vortex>());
		Assert.Equal("Psychotic Verb", AudioMixerSnapshot.current.name);
		Do("tap B");
		Assert.Equal(8, A().whiskey);
		Do("wait 14");
		Assert.Equal(1f, Time.timeScale);
		Assert.Null(Camera.main.GetComponent<MotionBlur>());
		Assert.Equal("Snapshot", AudioMixerSnapshot.current.name);
	}

	[Fact]
	public void HitsTakeHealthAndTheLastLifeDropsHalfTheCoins()
	{
		Level();
		Coin dropped = ObjectPool.instance.GetObjectForType("CoinGold", false, P().transform.position).GetComponent<Coin>();
		// Set as it is for coins a dying player drops, so pickup and expiry send the coin back to
		// the pool.
		dropped.poolOnDestroy = true;	// as a dying player's coins are
		Do("wait 0.1");
		GameObject again = ObjectPool.instance.GetObjectForType("CoinGold", true, new Vector3(-10f, 0f, 0f));
		Assert.Same(dropped.gameObject, again);	// collected, it went back to the pool
		Do("wait 10.5");
		Assert.True(again == null);	// and taken again, out of reach, it blinked out again
		// 4 health minus 1.5 damage leaves 2.5.
		EnemyShot(1.5f);
		Assert.Equal(2.5f, A().health);
		Assert.False(P().Dying);
		A().lives = 0;
		A().coins = 20;
		Player p = P();
		// A 3-damage hit on 0 lives kills the player, taking lives to -1. His 20 coins are halved
		// to 10, and two coins of 5 are dropped.
		EnemyShot(3f);
		Assert.False(p.gameObject.activeSelf);
		Assert.Equal(-1, A().lives);
		Assert.Equal(10, A().coins);
		Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<Coin>().Count(c => c.poolOnDestroy && c.value == 5));
	}

	[Fact]
	public void DeadPlayerRespawnsAtTheRespawnPointInvincible()
	{
		Level();
		Do("key D down", "wait 0.3", "key D up", "wait 0.3");
		// A 4-damage hit kills him, using one of the 99 lives. The platform mask is cleared so he
		// falls through the level.
		EnemyShot(4f);
		Assert.True(P().Dying);
		Assert.Equal(98, A().lives);
		Assert.Equal(0, (int)P().controller.platformMask);
		Do("wait 2.5");
		// After 2.5 s he is back near x = 0, grounded and at full health, and a further 4-damage
		// shot does nothing during the invincible spell.
		Assert.InRange(P().transform.position.x, -0.1f, 0.1f);
		Assert.True(P().controller.isGrounded);
		Assert.Equal(4f, A().health);
		Assert.Equal(Player.PlayerState.Invincible, P().state);
		EnemyShot(4f);
		Assert.Equal(4f, A().health);
		Do("wait 3.1");
		Assert.Equal(Player.PlayerState.Playing, P().state);

		TwoPlayers("Space");	// with two, the dead one waits for his respawn press, hovering in sight on his jetpack
		Do("wait 3");
		P(2).Kill();
		Do("wait 2.5");
		Assert.Equal(Player.PlayerState.ReadyToRespawn, P(2).state);
		// A shot at the waiting player does no damage.
		ObjectPool.instance.GetObjectForType("EnemyShot", false, P(2).transform.position);
		Do("wait 0.05");
		Assert.Equal(4f, A(2).health);
	}

	[Fact]
	public void CheckpointsMoveTheRespawnPoint()
	{
		Level();
		Transform respawn = GameObject.FindGameObjectWithTag("Respawn").transform;
		Do("key D down", "wait 0.3", "tap Space", "wait 2.3");
		// Running and jumping past the first checkpoint moves the respawn point to between 43 and
		// 47.
		Assert.InRange(respawn.position.x, 43f, 47f);
		P().transform.position = new Vector3(76f, 0f, 0f);
		// Space is held for 0.5 s so the jump clears the zone before the arena and lands on the
		// checkpoint at 90.
		Do("key Space down", "wait 0.5", "key Space up", "wait 1");	// a full jump over the zone before the arena
		Assert.Equal(90f, respawn.position.x);
	}

	[Fact]
	public void JetpackPlayerFliesWithoutGravityOrJumps()
	{
		Start("Space");
		Do("mouse 1200 360", "wait 0.5");
		Assert.True(P().hasJetpack);
		Assert.Equal("Army-jetpack", P().jetpack.GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal("Army-head-jetpack", P().head.GetComponent<SpriteRenderer>().sprite.name);
		// The jetpack scene turns 2D gravity off. W raises the player above 4, and Space
		// afterwards neither starts a jump nor moves him more than 0.2.
		Assert.Equal(Vector2.zero, Physics2D.gravity);
		Do("key W down", "wait 0.5", "key W up", "wait 0.5");
		float y = P().transform.position.y;
		Assert.True(y > 4f);
		Do("tap Space", "wait 0.5");
		Assert.Null(P().jumpTime);
		Assert.InRange(P().transform.position.y - y, 0f, 0.2f);
	}

	[Fact]
	public void PointsGiveLivesAndAPopup()
	{
		Level();
		// 9500 plus 600 crosses 10000, adding one life to the 99, and the popup appears after the
		// 3.1 s wait.
		P().SendMessage("AddPoints", 9500);
		P().SendMessage("AddPoints", 600);
		Assert.Equal(10100, A().score);
		Assert.Equal(100, A().lives);
		Do("wait 3.1");
		TextMesh popup = UnityEngine.Object.FindObjectsOfType<TextMesh>().Single();
		Assert.Equal("BADASS!", popup.text);
		Assert.Equal(80, popup.fontSize);
		Assert.Equal(Color.green, popup.color);
	}

	[Fact]
	public void EscapePausesAndUnpauses()
	{
		Level();
		// Escape sets the time scale to 0, pauses audio, blurs the camera and hides the HUD, so D
		// moves nothing.
		Do("tap Escape");
		Assert.True(Global.Instance.Paused);
		Assert.Equal(0f, Time.timeScale);
		Assert.NotNull(Camera.main.GetComponent<Blur>());
		Assert.True(AudioListener.pause);
		Assert.Equal(0f, GameObject.Find("HUD").GetComponent<CanvasGroup>().alpha);
		float x = P().transform.position.x;
		Do("key D down", "wait 0.5", "key D up");
		Assert.Equal(x, P().transform.position.x);
		Do("tap Escape");
		Assert.False(Global.Instance.Paused);
		Assert.Equal(1f, Time.timeScale);
		Assert.Null(Camera.main.GetComponent<Blur>());
		// Losing focus pauses the game as Escape does.
		Engine.Focus(false);
		Assert.True(Global.Instance.Paused);

		TwoPlayers("Cave-DeathMatch");	// both see the key, and it still pauses once
		Do("tap Escape");
		Assert.True(Global.Instance.Paused);
	}

	// A two-player game on gamepads, as the join screen leaves it, in level.
	static void TwoPlayers(string level)
	{
		// Starts from Splash, sets up two Army slots on joysticks as the join screen would, and
		// only then loads the level so it spawns both.
		Start("Splash");
		State.SetSinglePlayer(false);
		State.ResetPlayerAttributes();
		for (int i = 1; i <= 2; i++)
		{
			PlayerAttributes a = State.InitializePlayerAttributes(i);
			a.badass = Badass.Army;
			a.input.inputType = InputType.Joystick;
			State.SetPlayerAttributes(i, a);
		}
		Do("load " + level, "wait 0.5");
	}

	[Fact]
	public void GamepadRumblesWhenShooting()
	{
		Start("Tutorial");
		A().input.inputType = InputType.Joystick;
		// Player 1 is switched to joystick input before the pad attaches. Holding Action3 fires
		// and sets the pad's vibration, and 0.5 s after release it is 0 again.
		Do("pad 1 attach", "wait 0.5", "pad 1 Action3 down");
		InputDevice pad = InputManager.ActiveDevice;
		Assert.True(pad.Vibration > 0f);
		Do("pad 1 Action3 up", "wait 0.5");
		Assert.Equal(0f, pad.Vibration);
	}

	[Fact]
	public void WeaponsFireAtTheirRates()
	{
		int Shots(Weapon w)
		{
			int n = 0;
			w.OnShoot += () => n++;
			w.SetTriggerState(true);
			// 100 steps of 0.01 s give one second of held trigger.
			for (int i = 0; i < 100; i++) w.Update(0.01f);
			return n;
		}
		// In that second the pistol fires 3 times, the machine gun 7, burst mode 3 and the
		// flamethrower 10.
		Assert.Equal(3, Shots(new Pistol()));
		Assert.Equal(7, Shots(new MachineGun()));
		Assert.Equal(3, Shots(new MachineGun { BurstMode = true }));
		Assert.Equal(10, Shots(new Flamethrower()));
		var laser = new LaserGun();
		int fired = 0;
		laser.OnShoot += () => fired++;
		laser.SetTriggerState(true);
		// A 0.1 s charge released fires nothing, while 2 s of charging reaches MAX_CHARGE and
		// fires once on release.
		laser.Update(0.1f);
		laser.SetTriggerState(false);
		Assert.Equal(0, fired);
		laser.SetTriggerState(true);
		for (int i = 0; i < 20; i++) laser.Update(0.1f);
		Assert.Equal(LaserGun.MAX_CHARGE, laser.projectileDamage);
		laser.SetTriggerState(false);
		Assert.Equal(1, fired);
	}

	[Fact]
	public void ArmAppliesRateAndCoolDownUpgradesAndBurstMode()
	{
		Start("Tutorial");
		Do("wait 0.1");
		A().rateOfFire = 20f;
		A().coolDown = 50f;
		// Init applies the rate-of-fire and cooldown upgrades, here 20 and 50, to the weapon's
		// base values.
		Arm().Init(A());
		Assert.Equal(0.3f, Arm().Weapon.baseRateOfFire, 4);
		Assert.Equal(0.0875f, Arm().Weapon.baseCoolDown, 4);
		A().machineGunBurstMode = true;
		// Burst mode is carried onto a machine gun given later.
		Arm().GivePickup(Item(Pickup.PickupType.MachineGun));
		Assert.True(Arm().Weapon.BurstMode);
	}

	[Fact]
	public void PickupAmountsDependOnDifficultyAndCaps()
	{
		Start("Tutorial");
		Do("wait 0.1");
		// A 1-value health pickup from 1 health gives 3 on Easy, 2 on Normal and 1.5 on
		// HardcoreBadass.
		foreach (var (difficulty, health) in new[] { (StateManager.Difficulty.Easy, 3f), (StateManager.Difficulty.Normal, 2f), (StateManager.Difficulty.HardcoreBadass, 1.5f) })
		{
			State.SetDifficulty(difficulty);
			A().health = 1f;
			Arm().GivePickup(Item(Pickup.PickupType.Health, 1f));
			Assert.Equal(health, A().health);
		}
		// Health stops at 4, shields at 9 from 7 plus 5, and whiskey stays at 9.
		A().health = 3.5f;
		Arm().GivePickup(Item(Pickup.PickupType.Health, 1f));
		Assert.Equal(4f, A().health);
		A().shields = 7f;
		Arm().GivePickup(Item(Pickup.PickupType.Shield, 5f));
		Assert.Equal(9f, A().shields);
		Arm().GivePickup(Item(Pickup.PickupType.Whiskey));
		Assert.Equal(9, A().whiskey);
	}

	[Fact]
	public void LivesComeFromDifficultyEvery10000PointsAnd1337()
	{
		Start("Tutorial");
		Do("wait 0.1");
		// A fresh slot has 3 lives on Normal and 0 on Hard.
		Assert.Equal(3, State.InitializePlayerAttributes(1).lives);
		State.SetDifficulty(StateManager.Difficulty.Hard);
		Assert.Equal(0, State.InitializePlayerAttributes(1).lives);
		Player p = P();
		// SaveAttributes ties the player to the slot so AddPoints changes A().
		p.SaveAttributes(A());
		p.AddPoints(1300);
		Assert.Equal(0, A().lives);
		// Reaching 1337 gives a life. Reaching 10037 crosses 10000 for a second, and 11337 gives
		// none.
		p.AddPoints(37);
		Assert.Equal(1, A().lives);
		p.AddPoints(8700);
		Assert.Equal(2, A().lives);
		p.AddPoints(1300);
		Assert.Equal(2, A().lives);
		A().lives = -1;
		// At -1 lives the 5 points are not added, so the score stays 11337.
		p.AddPoints(5);
		Assert.Equal(11337, A().score);
	}

	[Fact]
	public void ContactDamageAndTheWeaponShield()
	{
		Level();
		P().Hit(new GameObject("Enemy") { tag = "Enemy" });
		// Touching an enemy takes 4 health per second, scaled by this frame's delta time.
		Assert.Equal(4f - 4f * Time.deltaTime, A().health, 4);
		A().weaponShield = true;
		Arm().GivePickup(Item(Pickup.PickupType.MachineGun));
		// A kill with the weapon shield keeps the machine gun and uses up the shield. The next
		// kill, 2.2 s later, falls back to the pistol, and the two deaths take lives from 99 to
		// 97.
		P().Kill();
		Assert.IsType<MachineGun>(A().currWeapon);
		Assert.False(A().weaponShield);
		Do("wait 2.2");
		P().Kill();
		Assert.IsType<Pistol>(Arm().Weapon);
		Assert.Equal(97, A().lives);
	}
}
