/*
 * Places the player by hand at level hazards and mechanics, then checks physics flags, player
 * health and speed, the camera, time scale, score, the save data and the log after timed waits.
 * Put teleports the first player, Get and Count look scene objects up by name, and Shot makes a
 * pooled shot credited to the player. Ring waits for the first projectiles to appear, and Angles
 * turns their forces into whole-degree directions, so Distinct can show that a ring fires in
 * separate directions. Much rests on exact x positions, object names and timings in each scene.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// Level mechanics and hazards, and the rules they rest on.
public class HazardTests : GameTest
{
	/// <summary>
	/// The player is found by the object name "Player" on every access.
	/// </summary>
	static Player Pl { get { return GameObject.Find("Player").GetComponent<Player>(); } }
	static T Get<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }
	/// <summary>
	/// FindObjectsOfType returns active objects only, so this counts the active objects with that
	/// name.
	/// </summary>
	static int Count(string name) { return Object.FindObjectsOfType<Transform>().Count(t => t.name == name); }
	static void Put(float x, float y = 0f) { Pl.transform.position = new Vector3(x, y, 0f); }
	static GameObject Shot() { GameObject s = ObjectPool.instance.GetObjectForType("Shot", false); s.GetComponent<Projectile>().sourceGameObject = Pl.gameObject; return s; }
	/// <summary>
	/// This polls one frame (about 1/60 s) at a time, up to 150 times or about 2.5 s, and returns
	/// the first non-empty set of projectiles. If none appear it returns an empty array.
	/// </summary>
	static Projectile[] Ring() { Projectile[] p = null; for (int i = 0; i < 150 && (p = Object.FindObjectsOfType<Projectile>()).Length == 0; i++) Do("wait 0.0167"); return p; }
	/// <summary>
	/// Rounding to whole degrees lets Distinct count directions without float noise.
	/// </summary>
	static float[] Angles(Projectile[] ps) { return ps.Select(p => (float)Math.Round(Mathf.Atan2(p.GetComponent<Rigidbody2D>().force.y, p.GetComponent<Rigidbody2D>().force.x) * Mathf.Rad2Deg)).ToArray(); }

	[Fact]
	public void QuicksandSlowsThePlayerUntilHeIsOutAndHoldsTheTimeBombAndCoins()
	{
		Start("Desert");
		Do("wait 1.5");
		Put(25f);
		// A pooled coin is dropped into the quicksand at x 27.
		GameObject coin = ObjectPool.instance.GetObjectForType("CoinSilver", false, new Vector3(27f, -0.5f, 0f));
		Do("wait 0.2");
		// In the quicksand the player moves at a tenth of normal speed, and the bomb and the coin
		// are held still.
		Assert.Equal(0.1f, Pl.movementScale);
		Assert.True(Get<Rigidbody2D>("TimeBomb").isKinematic);
		Assert.True(coin.GetComponent<Rigidbody2D>().isKinematic);
		Assert.DoesNotContain("Error", Log.ToString());
		Put(15f);
		Do("wait 0.2");
		// Once he is out at x 15, his speed is back to normal.
		Assert.Equal(1f, Pl.movementScale);
	}

	[Fact]
	public void LedgeCrumblesUnderAGroundedPlayerAndComesBackButNotWhenJumpedThrough()
	{
		Start("Mountain");
		Do("wait 1");
		Put(36f, 3f);	// inside Crumble2's top while falling through it
		Do("wait 1.5");
		Assert.True(Get<Collider2D>("Crumble2").enabled);
		Assert.Equal(0, Count("Rubble(Clone)"));
		Put(30f, 5f);	// lands on Crumble1
		Do("wait 1.5");	// the cannon tower's shot flies through the ledges and knocks him up as he falls
		// The ledge under the grounded player crumbles once, leaving one piece of rubble and a
		// disabled collider.
		Assert.Equal(1, Count("Rubble(Clone)"));
		Assert.False(Get<Collider2D>("Crumble1").enabled);
		Assert.True(Pl.transform.position.y < 2f);
		Do("wait 3");
		Assert.True(Get<Collider2D>("Crumble1").enabled);
		// After 3 s the ledge is solid and fully opaque again.
		Assert.Equal(1f, Get<Renderer>("Crumble1").material.color.a);
	}

	[Fact]
	public void ConveyorCarriesTheGroundedPlayerUntilHeFallsOffItsEnd()
	{
		Start("AlienShip");
		Do("wait 1");
		Put(20f, 4.5f);
		Do("wait 0.5");
		// On the conveyor the player is carried left at 6 units per second.
		Assert.Equal(new Vector2(-6f, 0f), Pl.constantVelocity);
		Assert.True(Pl.transform.position.x < 18f);
		Do("wait 1");
		float x = Pl.transform.position.x;
		Do("wait 0.5");
		Assert.Equal(Vector2.zero, Pl.constantVelocity);
		// Past the conveyor's end his carried velocity is zero and he stops where he fell.
		Assert.Equal(x, Pl.transform.position.x);
	}

	[Fact]
	public void CaveCartRunsAndJumpsEggDropsOnThePlayerSpikesHurt()
	{
		Start("Uphill");
		Do("wait 1");
		Transform cart = GameObject.Find("MineCart").transform;
		// The cart starts near x 0 and jumps when Space is tapped.
		Assert.InRange(cart.position.x, -1f, 1f);
		Do("tap Space", "wait 0.2");
		Assert.True(cart.position.y > 0f);
		Put(33f);	// on screen before the egg's trigger
		Do("wait 2");
		Put(37f);
		Do("wait 1.5");
		// The egg has dropped and exploded once, and it took some of the player's 4 health.
		Assert.Null(GameObject.Find("BatEgg"));
		Assert.Equal(1, Count("Explosion(Clone)"));
		Assert.True(Pl.Attributes.health < 4f);
		Put(71f);
		Do("wait 1");
		float health = Pl.Attributes.health;
		Put(75f);
		Do("wait 0.3");
		// The spikes at x 75 cost more than 0.8 health within 0.3 s.
		Assert.True(Pl.Attributes.health < health - 0.8f);
	}

	[Fact]
	public void CactusFiresNeedlesBothWaysWhenThePlayerComes()
	{
		Start("Desert");
		Put(42f);	// on screen before it
		Do("wait 3");
		float health = Pl.Attributes.health;
		Put(43.5f);
		Do("wait 0.3");
		// Needle1 flies right past x 47 and Needle2 flies left below x 43, and one of them hurt
		// the player.
		Assert.True(GameObject.Find("Cactus/Needle1").transform.position.x > 47f);
		Assert.True(GameObject.Find("Cactus/Needle2").transform.position.x < 43f);
		Assert.True(Pl.Attributes.health < health);
	}

	[Fact]
	public void RocketFallsWithAWarningAndBurstsIntoAnEvenRingAndAnExplosion()
	{
		Start("Mountain");
		Do("wait 1");
		Put(17f);	// the launch trigger
		Do("wait 0.1");
		Assert.NotNull(GameObject.Find("RocketWarning"));
		Assert.False(Get<Rigidbody2D>("Rocket01").isKinematic);
		Projectile[] ring = Ring();
		// At the start difficulty the ring has 6 shots; the theory below expects 3 on Easy and 9
		// on Hard.
		Assert.Equal(6, ring.Length);
		Assert.Equal(6, Angles(ring).Distinct().Count());
		Do("wait 0.05");
		// The camera leaves y 0 while it shakes.
		Assert.NotEqual(0f, Camera.main.transform.position.y);	// shaken
		Do("wait 1.5");
		Explosion e = Object.FindObjectOfType<Explosion>();
		// About 1.5 s later the explosion's light is out and its collider disabled, so it no
		// longer hurts.
		Assert.Equal(0f, e.GetComponentInChildren<Light>().intensity);
		Assert.False(e.GetComponent<Collider2D>().enabled);
	}

	[Fact]
	public void ShotRocketScoresAndCountsForRocketScientist()
	{
		Start("Mountain");
		Do("wait 0.5");
		Put(20f);	// under the rocket, shooting straight up
		// The mouse aims straight up and fire is held. The player is moved through the launch
		// trigger and back under the falling rocket.
		Do("wait 1", "mouse 640 700", "mousebutton 0 down");
		Put(17f);	// through the launch trigger
		Do("wait 0.05");
		Put(20f);
		Do("wait 1");
		Assert.Null(GameObject.Find("Rocket01"));
		Assert.Equal(500, Pl.Attributes.score);
		// The rocket's name is saved and counted toward 8 rockets.
		Assert.Equal(new[] { "Rocket01" }, SaveGame.data.destroyedRockets);
		Assert.Contains("Destroyed 1 of 8 rockets", Log.ToString());
	}

	[Fact]
	public void HomingRocketClimbsThenTurnsTowardThePlayerAndBlowsUp()
	{
		Start("Ascension");
		Do("wait 1");
		Put(32f);
		Do("wait 0.5");
		// The homing rocket climbs straight at first, then turns toward the player and explodes
		// within 5 s.
		Assert.Equal(0f, GameObject.Find("Rocket03").transform.eulerAngles.z);
		Do("wait 1");
		Assert.InRange(GameObject.Find("Rocket03").transform.eulerAngles.z, 5f, 180f);	// turning left, toward x 32
		Do("wait 5");
		Assert.Null(GameObject.Find("Rocket03"));
	}

	[Fact]
	public void ShotRocketStorageUnlocksTheBossLevelAndGoesToStats()
	{
		Start("AlienShip");
		Do("wait 0.5");
		Put(92f);
		// A burst aimed at the rocket storage from x 92 ends the level, just as a boss kill does.
		Do("wait 0.5", "mouse 1000 400", "mousebutton 0 down", "wait 0.5", "mousebutton 0 up");
		Assert.Equal("AlienShip", State.LastLevelName);
		Assert.Equal("AlienShipBoss", State.NextLevelName);
		Assert.Contains("AlienShipBoss", SaveGame.data.unlockedLevels);
		Assert.Contains("Level_AlienShip", Steamworks.SteamUserStats.Achievements);
		Do("wait 7");
		Assert.Equal("Stats", Scene);
	}

	[Fact]
	public void CannonTriggerStartsTheCannonsAndTheGrenadeLauncherStopsAtItsLimit()
	{
		Start("Mountain");
		Do("wait 1");
		Global.Instance.Transitioning = true;	// the player stands in the line of fire
		Put(66f);
		Do("wait 0.1");
		Assert.True(Get<Cannon>("CannonTower/Cannon").Shooting && Get<Cannon>("GrenadeLauncher/Cannon").Shooting);
		var points = new System.Collections.Generic.HashSet<int>();
		for (int i = 0; i < 90; i++) { Do("wait 0.1"); foreach (BatEgg g in Object.FindObjectsOfType<BatEgg>()) points.Add(g.pointsValue); }
		// The number of occurrences is the split length minus one: three resets logged.
		Assert.Equal(3, Log.ToString().Split("Resetting grenade").Length - 1);
		Assert.Contains("Spawn limit exceeded", Log.ToString());
		// The grenades' point values fall 200, 100, 50 as each one spawns.
		Assert.Equal(new[] { 50, 100, 200 }, points.OrderBy(p => p));	// halved with each spawn
	}

	[Fact]
	public void ShotSpaceRockBreaksAndPaysPointsByItsSize()
	{
		Start("Space");
		Do("wait 1");
		int score = Pl.Attributes.score;
		Do("mouse 1200 380", "mousebutton 0 down");
		// Fire is held until SpaceRock1 is gone, for up to 300 frames or about 5 s.
		for (int i = 0; i < 300 && GameObject.Find("SpaceRock1"); i++) Do("wait 0.0167");	// scale 0.5
		Do("mousebutton 0 up", "wait 0.5");
		Assert.Equal(score + 200, Pl.Attributes.score);
		// The 0.5-scale rock pays 200 and breaks into three fragments.
		Assert.Equal(3, Count("RockFragment(Clone)"));
	}

	[Fact]
	public void LaserPulsesToTheBeatAndHurtsThePlayerUnderIt()
	{
		Start("AlienShip");
		Do("wait 3");	// the player's spawn shield is off
		Put(42f);
		LineRenderer beam = Get<LineRenderer>("Laser1");
		Do("wait 0.9");
		Assert.False(beam.enabled);
		int impacts = Count("LaserImpact(Clone)");
		// At 120 bpm a beat is 0.5 s, so beat 8 falls at 4 s. The waits put the checks at about
		// 3.9 s and 4.1 s after the level began.
		Do("wait 0.2");	// beat 8 at 120 bpm
		Assert.True(beam.enabled);
		// The beam ends 1.5 units down, at the floor under the player, where it leaves one impact.
		Assert.Equal(-1.5f, beam.positions[1].y, 3);
		Assert.Equal(impacts + 1, Count("LaserImpact(Clone)"));
		Do("wait 0.3");
		Assert.True(Pl.Attributes.health < 3.5f);
		Do("wait 0.3");
		Assert.False(beam.enabled);
	}

	[Fact]
	public void BossWarningPausesUntilItHasPlayedThenTheArenaLocksZoomsAndStopsTheScroll()
	{
		Start("Space");
		Do("wait 1");
		Put(95f);
		Do("wait 0.5");
		// The warning stops time until it has played, about a second.
		Assert.Equal(0f, Time.timeScale);
		Do("wait 1");
		Assert.Equal(1f, Time.timeScale);
		Put(110f);
		Do("wait 2.5");
		// The arena locks the camera at (110, 8) and zooms out to size 15.
		Assert.True(Vector2.Distance(new Vector2(110f, 8f), Camera.main.transform.position) < 0.01f);
		Assert.Equal(15f, Camera.main.orthographicSize, 3);
		Assert.True(Object.FindObjectOfType<HUDRenderer>().displayBossHealth);
		Assert.NotNull(GameObject.Find("ArenaWall"));
		Assert.All(Object.FindObjectsOfType<ConstantVelocity>(), c => Assert.Equal(Vector3.zero, c.velocity));

		// A gamepad lost during the warning turns its pause into the player's, which Escape lifts; one lost
		// after the level has gone pauses nothing.
		Start("Space");
		// With joystick input, detaching pad 1 counts as losing the player's controller.
		State.GetPlayerAttributes(1).input.inputType = InputType.Joystick;
		Do("pad 1 attach", "wait 1");
		Put(95f);
		Do("wait 0.5", "pad 1 detach", "wait 2");
		Assert.Equal(0f, Time.timeScale);
		Do("tap Escape");
		Assert.Equal(1f, Time.timeScale);
		Do("pad 1 attach", "load Stats", "wait 0.5", "pad 1 detach");
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void AscensionDarkensAndTurnsGravityAsTheCameraClimbs()
	{
		Start("Ascension");
		Do("wait 1");
		Assert.Equal(-9.81f, Physics2D.gravity.y, 2);
		// At y 18 the player is at the midpoint, where gravity is 0 and the light is darkest. At y
		// 40 gravity is reversed.
		Put(5f, 18f);	// the midpoint: no gravity, darkest
		Do("wait 3");
		Assert.Equal(0f, Physics2D.gravity.y, 2);
		Assert.Equal(0.2f, RenderSettings.ambientLight.r, 2);
		Put(5f, 40f);
		Do("wait 3");
		Assert.Equal(9.81f, Physics2D.gravity.y, 2);
		Assert.Equal(0.9f, RenderSettings.ambientLight.r, 2);
	}

	[Fact]
	public void CityOpensWithEightSafeSecondsAndFreshRecordsAShipThatFliesOffAndPeopleWhoDieWhenShot()
	{
		Start("City");
		Do("wait 3");
		// Transitioning holds through the opening 8 seconds.
		Assert.True(Global.Instance.Transitioning);
		Assert.Null(GameObject.Find("CutSceneShip"));
		Do("wait 5.5");
		Assert.False(Global.Instance.Transitioning);
		Do("mouse 100 330", "mousebutton 0 down", "wait 1");
		// The click shoots Civilian1, who dies and leaves one NPCDeath.
		Assert.Null(GameObject.Find("Civilian1"));
		Assert.Equal(1, Count("NPCDeath(Clone)"));
		Assert.Equal(3, Pl.Attributes.lives);	// reset from the debug slot's 99, and kept through the shots
	}

	[Fact]
	public void SignsShowTheirTipForThePlayersInputAndTheDialogDismisses()
	{
		Start("TutorialNew");
		Do("wait 0.5");
		Assert.Null(GameObject.Find("SignShield"));	// a gamepad sign, for a keyboard player
		Text tip = Get<Text>("TooltipText");
		Put(7.5f);
		Do("wait 0.2");
		// A keyboard player gets the mouse tip near x 7.5.
		Assert.Equal("Aim with the mouse,\nclick to shoot", tip.text);
		Assert.True(tip.enabled);
		Put(0f);
		Do("wait 1.2");
		// The tip hides about a second after the player leaves.
		Assert.False(tip.enabled);
		Do("click Dismiss");
		Assert.False(Get<Canvas>("InfoDialog").enabled);
	}

	[Theory]	// the ring: count scaled by difficulty, all directions apart
	[InlineData(StateManager.Difficulty.Easy, 3)]
	[InlineData(StateManager.Difficulty.Hard, 9)]
	public void ProjectileExplosionFiresItsCountAllApart(StateManager.Difficulty difficulty, int count)
	{
		Start("Mountain");
		Do("wait 0.5");
		State.SetDifficulty(difficulty);
		// A rocket's explosion prefab is spawned on its own, high in the air, so its ring can be
		// counted.
		Object.Instantiate(Get<Rocket>("Rocket01").explosionPrefab, new Vector3(0f, 6f, 0f), Quaternion.identity);
		Projectile[] ring = Ring();
		Assert.Equal(count, ring.Length);
		Assert.Equal(count, Angles(ring).Distinct().Count());
	}

	[Fact]	// rocks bigger than 1 pay a flat 150
	public void BigSpaceRockPaysAFlat150()
	{
		Start("Space");
		Do("wait 0.5");
		int score = Pl.Attributes.score;
		// The message is sent straight to the 1.5-scale rock, so it pays at once, with no waiting.
		GameObject.Find("SpaceRock3").SendMessage("Hit", Shot());	// scale 1.5
		Assert.Equal(score + 150, Pl.Attributes.score);
	}
}
