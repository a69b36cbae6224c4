/*
 * Drives each boss level through the GameTest harness, where Start loads a scene, Do runs scripted
 * waits and input, and the assertions read the scene, the HUD, State, the save data and the Steam
 * achievement list. Enter moves the player into the arena that the StartBossBattle object guards,
 * and Shoot builds a player shot and sends it with the same "Hit" message a real projectile uses,
 * so each test sets damage exactly. The theory checks that hits are refused before the reveal and
 * that the kill ends the level. The facts cover the mini-boss shield, the final boss, phase
 * switches and fire rates.
 */
using System.Linq;
using Steamworks;
using UnityEngine;
using Xunit;

// The bosses: each revealed by its arena trigger, fought and brought down; then the rules the fights rest on.
public class BossTests : GameTest
{
	/// <summary>
	/// These expression-bodied properties search on every access rather than caching, so after each
	/// Start or load they return the objects of the scene that is current.
	/// </summary>
	static GameObject Player => GameObject.FindWithTag("Player");
	static StartBossBattle Arena => Object.FindObjectOfType<StartBossBattle>();
	static HUDRenderer Hud => Object.FindObjectOfType<HUDRenderer>();

	// The player steps into the arena trigger, as walking right brings him there; then the fight runs a while.
	static void Enter(float seconds = 2f)
	{
		// This is a fixed offset from the StartBossBattle object. Every arena listed below relies
		// on this point lying inside its trigger.
		Player.transform.position = Arena.transform.position + new Vector3(0.5f, -8f, 0f);
		Do("wait " + seconds);
	}

	// A player's shot of the given damage hits the target, as shots send it.
	static void Shoot(Component target, float damage)
	{
		// The PlayerProjectile tag is set before the hit so the receiver treats the object as the
		// player's fire.
		GameObject go = new GameObject("Shot") { tag = "PlayerProjectile" };
		Projectile p = go.AddComponent<PlayerProjectile>();
		p.damage = damage;
		p.sourceGameObject = Player;
		// SendMessage runs Hit at once, so the caller can check health on its next line without
		// waiting a frame.
		target.SendMessage("Hit", go);
		// Unity defers Destroy to the end of the frame, so the shot still exists while Hit runs.
		Object.Destroy(go);
	}

	/// <summary>
	/// When guarded is true, a lethal volley fired before the reveal must leave every part alive.
	/// </summary>
	[Theory]
	[InlineData("City", "Default", true)]
	[InlineData("Default", "Uphill", true)]
	[InlineData("Uphill", "Mountain", true)]
	[InlineData("Ascension", "Desert", false)]	// the rocket waits out of sight, and its code takes hits at any time
	[InlineData("Desert", "AlienShip", true)]
	[InlineData("AlienShipBoss", "Space", true)]
	public void BossFallsAfterItsRevealAndOpensTheNextLevel(string level, string next, bool guarded)
	{
		Start(level);
		Do("wait 0.5");
		GameObject boss = Arena.boss;
		// The true argument includes inactive children, so hidden parts are hit and checked as
		// well.
		Enemy_Base[] targets = boss.GetComponentsInChildren<Enemy_Base>(true);
		if (guarded) foreach (Enemy_Base e in targets) Shoot(e, 1000f);
		Assert.All(targets, e => Assert.True(e.Health > 0f));
		Enter();
		Assert.True(Hud.displayBossHealth);
		// The HUD shows boss health as a fraction, where 1 means full.
		Assert.Equal(1f, Hud.bossHealth);
		foreach (Enemy_Base e in targets) Shoot(e, 1000f);
		Do("wait 0.1");
		Assert.Equal(0f, Hud.bossHealth);
		// This waits long enough for the death sequence and the fade to Stats to finish.
		Do("wait 6.5");
		Assert.Equal("Stats", Scene);
		// Exactly one FadeToLevel must be logged, so a boss whose parts each die must still end
		// the level only once.
		Assert.Single(Log.ToString().Split('\n'), l => l.StartsWith("FadeToLevel: Stats"));
		Assert.Equal(level, State.LastLevelName);
		Assert.Equal(next, State.NextLevelName);
		Assert.Contains(next, SaveGame.data.unlockedLevels);
		// The achievement name is "Level_" followed by the name of the level that was just beaten.
		Assert.Contains("Level_" + level, SteamUserStats.Achievements);
	}

	/// <summary>
	/// The lever opens a window. A 10 shot right after it takes health from 30 to 20, while a 10
	/// shot 5.5 s later leaves it at 20.
	/// </summary>
	[Fact]
	public void MiniBossIsShieldedUntilItsSwitchIsShotAndEndsNoLevel()
	{
		Start("Mountain");
		Enter();
		var boss = Object.FindObjectOfType<Enemy_TurretMiniBoss>();
		var lever = Object.FindObjectOfType<Enemy_TurretMiniBossSwitch>();
		Assert.Equal(0f, boss.transform.eulerAngles.z);	// it does not turn to the player
		Shoot(boss, 10f);
		Assert.Equal(30f, boss.Health);
		Shoot(lever, 1f);
		Shoot(boss, 10f);
		Assert.Equal(20f, boss.Health);
		Do("wait 5.5");
		Shoot(boss, 10f);
		Assert.Equal(20f, boss.Health);
		Shoot(lever, 1f);
		Shoot(boss, 100f);
		Do("wait 8");
		// The camera follows the player again and the scene stays Mountain, so this boss's death
		// ends no level.
		Assert.Same(Player.transform, Camera.main.GetComponent<ICameraFollow>().Target);
		Assert.Equal("Mountain", Scene);
		Assert.Equal(0f, Hud.bossHealth);
	}

	[Fact]
	public void FinalBossEndsTheRunWithItsAchievementsAndFallsApart()
	{
		Start("Space");
		Enter();
		var boss = Object.FindObjectOfType<Enemy_CritterBoss2>();
		// A 26 hit switches on every extra cannon and the critter cannon together. The next 100
		// kills the boss.
		Shoot(boss, 26f);
		Assert.True(boss.extraCannons.All(c => c.Shooting) && boss.critterCannon.Shooting);
		Shoot(boss, 100f);
		Do("wait 1");
		CritterBoss2Death parts = Object.FindObjectOfType<CritterBoss2Death>();
		// One second after death the pieces have flown apart: the head rises, the left leg and
		// left arm move left and the right arm moves right.
		Assert.True(parts.head.transform.localPosition.y > 2f && parts.leftLeg.transform.localPosition.x < -1f);
		Assert.True(parts.leftArm.transform.localPosition.x < -2f && parts.rightArm.transform.localPosition.x > 2f);
		Do("wait 8");
		Assert.Equal("Stats", Scene);
		Assert.Equal("Space", State.LastLevelName);
		Assert.Contains("Adventurer", SteamUserStats.Achievements);
	}

	[Fact]
	public void SuperSecretExitLeadsToTheLastBossWhoEndsARunBegunAtTheIntroWithFinalStats()
	{
		// With both secret levels unlocked, the SuperSecretExit stands in Space. A run first set
		// to Intro is what makes the last boss lead to FinalStats.
		Start("Space");
		SaveGameManager.Load();
		SaveGame.data.unlockedLevels.AddRange(new[] { "CaveSecret", "DesertSecret" });
		State.SetFirstLevel("Intro");
		Do("wait 0.5");
		Player.transform.position = GameObject.Find("SuperSecretExit").transform.position;
		Do("wait 3.5");
		Assert.Equal("SuperSecret", Scene);
		Enter();
		Shoot(Object.FindObjectOfType<Enemy_CritterBoss2>(), 100f);
		// The first click after the fight is held for 4 s and released, then a second click moves
		// past the stats.
		Do("wait 8.5", "mousebutton 0 down", "wait 4", "mousebutton 0 up", "mousebutton 0 down");
		Assert.Equal("FinalStats", Scene);
	}

	[Fact]
	public void PhasesChangeAtHalfHealth()
	{
		Start("City");
		Enter();
		var chopper = Object.FindObjectOfType<Enemy_ChopperBoss>();
		// The chopper has 25 health in all, since 15 damage leaves 0.4 in FireRateFollowsHealth.
		// So 13 takes it just under half.
		Shoot(chopper, 13f);
		Do("wait 8");
		Assert.Same(chopper.firstDamagedState, chopper.GetComponent<SpriteRenderer>().sprite);
		Assert.True(chopper.cannon.Shooting && chopper.grenadeCannon.Shooting);
		LineRenderer beam = chopper.laser.GetComponent<LineRenderer>();
		// This polls for up to 50 × 0.2 = 10 s until the laser phase switches its beam on.
		for (int i = 0; i < 50 && !beam.enabled; i++) Do("wait 0.2");
		Assert.True(beam.enabled && !chopper.cannon.Shooting && !chopper.grenadeCannon.Shooting);

		Start("Desert");
		Enter(3f);
		var dino = Object.FindObjectOfType<Enemy_DinoBoss>();
		// A 19 hit stays short of the switch, and the next 2 cross it.
		Shoot(dino, 19f);
		Assert.False(dino.secondaryCannons[0].Shooting);
		Shoot(dino, 2f);
		Assert.True(dino.secondaryCannons.All(c => c.enabled && c.Shooting));
		Do("wait 0.1");
		// In its second phase the main cannon fires two shots per volley.
		Assert.Equal(2, dino.cannon.shotCount);

		Start("Ascension");
		Enter(0.5f);
		var rocket = Object.FindObjectOfType<Enemy_RocketBoss>();
		Shoot(rocket, 21f);
		Do("wait 3.5");
		// This waits up to 10 s for the rocket to come into the camera's view.
		for (int i = 0; i < 100 && !rocket.GetComponent<SpriteRenderer>().isVisible; i++) Do("wait 0.1");
		Assert.True(rocket.GetComponent<SpriteRenderer>().isVisible);
		Assert.Same(rocket.openSprite, rocket.GetComponent<SpriteRenderer>().sprite);
		Assert.True(rocket.missileCannons.All(c => c.Shooting));
	}

	[Fact]
	public void FireRateFollowsHealth()
	{
		Start("City");
		Enter();
		var chopper = Object.FindObjectOfType<Enemy_ChopperBoss>();
		Assert.Equal(1f, chopper.cannon.frequencyMultiplier);
		Shoot(chopper, 15f);
		Do("wait 0.1");
		// Both expected values fit 0.5 + 0.5 × the health fraction: 0.5 + 0.5 × 0.4 = 0.7, and for
		// the ship 0.5 + 0.5 × 2/3 = 5/6.
		Assert.Equal(0.7f, chopper.cannon.frequencyMultiplier, 3);
		Assert.Equal(0.4f, Hud.bossHealth, 3);
		Shoot(chopper, 10f);
		Do("wait 1");
		Assert.NotEmpty(Object.FindObjectOfType<ChopperBossDeath>().GetComponentsInChildren<ParticleSystem>());

		Start("AlienShipBoss");
		Enter();
		var ship = Object.FindObjectOfType<Enemy_ShipBoss>();
		Assert.Equal(20f, ship.laserRotation.degreesPerSecond);	// the lasers' first reversal is 10 s away
		// Destroying one turret leaves the ship at 2/3 of its health and speeds up the turrets
		// that remain.
		Shoot(ship.turrets[0], 100f);
		Do("wait 0.1");
		Assert.Equal(2f / 3f, Hud.bossHealth, 3);
		Assert.Equal(5f / 6f, ship.turrets[1].GetComponentInChildren<Cannon>().frequencyMultiplier, 3);

		Start("City");
		State.SetDifficulty(StateManager.Difficulty.Hard);
		// City is reloaded so that the Hard setting applies when the level is built. The expected
		// 12.5 is 10 × 1.25.
		Do("load City", "wait 0.1");
		Enter();
		Assert.Equal(12.5f, Mathf.Abs(Object.FindObjectOfType<Enemy_ChopperBoss>().GetComponent<ConstantVelocity>().velocity.x), 3);	// a quarter faster
	}
}
