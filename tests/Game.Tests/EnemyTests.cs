/*
 * Checks each enemy type against the level it lives in: it stays idle until the player comes near,
 * then moves, turns or fires, and a player shot damages it, scores it and knocks it back. Go
 * teleports the player and lets the camera catch up. Shoot takes a pooled "Shot" and sends "Hit"
 * to the target directly, so damage, the piercing flag and the shooter are set exactly. Kill
 * repeats 1-damage shots until the enemy's object is deactivated. Several tests reload another
 * scene partway through, and Find then looks up the objects of that new scene.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The enemies of the level scenes (example/Enemies.cs): each waits until first seen, then acts; player shots hurt it.
public class EnemyTests : GameTest
{
	/// <summary>
	/// With a name given, only an object of that exact name matches. First throws when nothing
	/// matches, which fails the test.
	/// </summary>
	static T Find<T>(string name = null) where T : Component { return Object.FindObjectsOfType<T>().First(c => name == null || c.name == name); }
	static void Begin(string level) { Start(level); Do("wait 0.1"); }
	static Player Player { get { return Object.FindObjectOfType<Player>(); } }

	// Puts the player (and soon the camera) at x.
	static void Go(float x, float wait = 1.5f) { Player.transform.position = new Vector3(x, 0f, 0f); Do("wait " + wait); }

	// A player's pooled shot flying right, sent to the target as Projectile sends it on touch.
	static GameObject Shoot(Component at, float damage = 1f, bool piercing = false, bool sourceless = false)
	{
		// The shot is parked at y 100, away from everything, so it touches nothing and only the
		// Hit message it is sent counts.
		GameObject s = ObjectPool.instance.GetObjectForType("Shot", false, new Vector3(0f, 100f, 0f));
		Projectile p = s.GetComponent<Projectile>();
		p.damage = damage;
		p.sourceGameObject = sourceless ? null : Player.gameObject;
		p.isExtraDamage = piercing;
		// A velocity is given because the target reads knockback from it.
		// KnockbackIsQueuedForWalkersAndAnImpulseForBodies expects 25 × 0.25 / mass.
		s.GetComponent<Rigidbody2D>().velocity = new Vector2(25f, 0f);
		at.SendMessage("Hit", s);
		return s;
	}
	/// <summary>
	/// This fires up to 100 one-damage shots. A dead enemy is expected to be deactivated, which is
	/// why the loop tests activeSelf and not null.
	/// </summary>
	static void Kill(Enemy_Base e) { for (int i = 0; i < 100 && e.gameObject.activeSelf; i++) Shoot(e); Assert.False(e.gameObject.activeSelf); }

	[Fact]
	public void GunTrooperWaitsUntilSeenThenWalksShootsAndDiesForPoints()
	{
		Begin("City");
		Enemy_GunTrooper t = Find<Enemy_GunTrooper>();
		Do("wait 2");
		// Until it is seen, the trooper stays at its placed x of 30.
		Assert.Equal(30f, t.transform.position.x);
		Go(18f, 0.5f);
		bool fired = false;
		// This polls for up to 4 s for a projectile whose source is this trooper.
		for (int i = 0; i < 80 && !fired; i++) { Do("wait 0.05"); fired = Object.FindObjectsOfType<Projectile>().Any(p => p.sourceGameObject == t.gameObject); }
		Assert.True(fired);
		Assert.True(t.transform.position.x < 30f);
		int score = Player.Attributes.score;
		Kill(t);
		// A gun trooper is worth 150 points.
		Assert.Equal(score + 150, Player.Attributes.score);
		Assert.NotNull(GameObject.Find("Gibs(Clone)"));
	}

	[Fact]
	public void CityTroopsStartWhenSeenAndTheDogRunsOff()
	{
		Begin("City");
		Enemy_Dog dog = Find<Enemy_Dog>();
		Cannon cannon = Find<Enemy_CannonTrooper>().GetComponentInChildren<Cannon>();
		Enemy_Trooper trooper = Find<Enemy_Trooper>();
		Go(30f, 0.6f);
		Assert.True(dog.GetComponent<AudioSource>().isPlaying);
		Assert.True(dog.transform.position.x < 44f);
		Assert.False(cannon.Shooting);
		// The trooper farther right has not moved yet, because it has not been seen.
		Assert.Equal(62f, trooper.transform.position.x);
		Go(52f, 3f);
		Assert.True(cannon.Shooting);
		Assert.True(trooper.transform.position.x < 62f);
		// By now the dog has run off and destroyed itself.
		Assert.True(dog == null);
	}

	[Fact]
	public void BatFlapsWithItsSoundFliesWhenSeenAndDropsItsEggOrPickupOnDeath()
	{
		Begin("Default");
		Enemy_Bat bat = Find<Enemy_Bat>();
		Assert.True(bat.GetComponent<AudioSource>().isPlaying);
		BatEgg egg = bat.GetComponentInChildren<BatEgg>();
		Go(15f);
		Assert.True(bat.transform.position.x < 30f);
		Kill(bat);
		// On death the egg is triggered, unparented and made a physics body so that it falls.
		Assert.True(egg.triggered && egg.transform.parent == null && !egg.GetComponent<Rigidbody2D>().isKinematic);
		Do("load Uphill", "wait 0.1");
		bat = Find<Enemy_Bat>();
		Pickup pickup = bat.GetComponentInChildren<Pickup>();
		Kill(bat);
		Do("wait 0.5");
		// The bat in Uphill carries a pickup, which is released on death and falls below y 4.
		Assert.True(pickup.transform.parent == null && pickup.transform.position.y < 4f);
	}

	[Fact]
	public void NestHandsOutPooledCrittersThatSwarmAndReturnToThePool()
	{
		Begin("Default");
		Enemy_Critter loose = Find<Enemy_Critter>();
		Go(38f, 4f);
		Assert.NotEqual(Vector2.zero, loose.GetComponent<Rigidbody2D>().velocity);
		// Critters from the nest carry poolOnDestroy, which the critter placed in the level does
		// not.
		Enemy_Critter spawned = Object.FindObjectsOfType<Enemy_Critter>().First(c => c.poolOnDestroy);
		Kill(spawned);
		Assert.False(spawned.gameObject.activeSelf);
		// The killed critter went back to the pool, so the next request for "Critter" returns the
		// same object.
		Assert.Same(spawned.gameObject, ObjectPool.instance.GetObjectForType("Critter", true));
	}

	[Fact]
	public void JumperLeapsAtThePlayer()
	{
		Begin("Default");
		Rigidbody2D jumper = Find<Enemy_Jumper>().GetComponent<Rigidbody2D>();
		Go(48f, 0.1f);
		bool up = false;
		// The jumper must leap both upward and leftward, toward the player at x 48, within 3 s.
		for (int i = 0; i < 60 && !up; i++) { Do("wait 0.05"); up = jumper.velocity.y > 1f && jumper.velocity.x < 0f; }
		Assert.True(up);
	}

	[Fact]
	public void SpitterFacesThePlayerAndSpitsAtHim()
	{
		Begin("Mountain");
		Enemy_Spitter s = Find<Enemy_Spitter>();
		Go(8f, 0.1f);
		Projectile spit = null;
		for (int i = 0; i < 60 && spit == null; i++) { Do("wait 0.05"); spit = Object.FindObjectsOfType<Projectile>().FirstOrDefault(p => p.name == "EnemyShot"); }
		// A localScale.x of 1 is the facing that spits left, toward the player at x 8.
		Assert.Equal(1f, s.transform.localScale.x);
		Assert.True(spit.GetComponent<Rigidbody2D>().velocity.x < -10f);
	}

	[Fact]
	public void CannonTrooperTurnsToThePlayerAndAimsItsCannonThatWay()
	{
		Begin("City");
		Enemy_CannonTrooper t = Find<Enemy_CannonTrooper>();
		Cannon cannon = t.GetComponentInChildren<Cannon>();
		Go(59f, 4f);
		Assert.Equal(1f, t.transform.localScale.x);
		// The cannon's angle offset is 0 when the trooper faces one way and 180 when it faces the
		// other, so it aims in the direction the trooper faces.
		Assert.Equal(0f, cannon.angleOffset);
		Go(50f, 3f);
		Assert.Equal(-1f, t.transform.localScale.x);
		Assert.Equal(180f, cannon.angleOffset);
	}

	[Fact]
	public void TurretTurnsToFaceThePlayer()
	{
		Begin("AlienShip");
		Enemy_Turret turret = Find<Enemy_Turret>();
		Go(25f, 6f);
		Vector3 toPlayer = Player.transform.position - turret.transform.position;
		// Subtracting 90° makes a z rotation of 0 mean pointing up. Within 10° counts as facing
		// the player.
		float aim = Mathf.Atan2(toPlayer.y, toPlayer.x) * Mathf.Rad2Deg - 90f;
		Assert.True(Mathf.Abs(Mathf.DeltaAngle(turret.transform.eulerAngles.z, aim)) < 10f);
	}

	[Fact]
	public void FliersAndTurretsStartShootingWhenSeen()
	{
		Begin("AlienShip");
		Enemy_Turret turret = Find<Enemy_Turret>();
		Enemy_Ship ship = Find<Enemy_Ship>();
		Go(40f);
		Assert.True(turret.GetComponentInChildren<Cannon>().Shooting && ship.GetComponentInChildren<Cannon>().Shooting);
		Assert.NotEqual(0f, turret.transform.eulerAngles.z);
		Assert.True(ship.transform.position.x < 50f && ship.GetComponent<AudioSource>().isPlaying);
		Do("load City", "wait 0.1");
		Enemy_Chopper chopper = Find<Enemy_Chopper>();
		Go(62f, 3f);
		Assert.True(chopper.GetComponent<ConstantVelocity>().triggered && chopper.cannon.Shooting);
		// The deathmatch cave spawns troopers within 3 s.
		Do("load Cave-DeathMatch", "wait 3");
		Assert.NotNull(GameObject.Find("Trooper(Clone)"));
	}

	[Fact]
	public void DinoShootsPastItsBallsAndHoldsThemUntilItDies()
	{
		Begin("Desert");
		Enemy_Dino dino = Find<Enemy_Dino>();
		Go(25f);
		bool past = false;
		// A shot more than 2 units left of the dino shows it fires past the balls it holds.
		for (int i = 0; i < 80 && !past; i++) { Do("wait 0.05"); past = Object.FindObjectsOfType<Projectile>().Any(p => p.transform.position.x < dino.transform.position.x - 2f); }
		Assert.True(past);
		Rigidbody2D ball = dino.dinoBalls[1].GetComponent<Rigidbody2D>();
		float x = ball.transform.position.x;
		// The ball sits between the dino's origin and its body until death releases it as a
		// physics body.
		Assert.True(x > dino.transform.position.x && x < dino.body.transform.position.x);
		Kill(dino);
		Assert.False(ball.isKinematic);
	}

	[Fact]
	public void AncientHeadPulsesItsFlames()
	{
		Begin("Desert");
		Collider2D hurt = Find<Enemy_AncientHead>().GetComponent<Collider2D>();
		Do("wait 2.1");
		Assert.False(hurt.enabled);
		Do("wait 2.5");
		Assert.True(hurt.enabled);
	}

	[Fact]
	public void BossPartsTakeTheirOwnHits()
	{
		Begin("Default");
		Enemy_CritterBossHead head = Find<Enemy_CritterBossHead>();
		Shoot(head, 2f);
		Do("wait 0.5");
		// A hit flashes the head's material, and within 0.5 s the flash is back to white.
		Assert.Equal(Color.white, head.GetComponent<SpriteRenderer>().material.color);	// the hit's flash has faded out
		int score = Player.Attributes.score;
		// Hits are spaced 0.02 s apart. The loop stops once the head has been destroyed.
		for (int i = 0; i < 100 && head; i++) { Shoot(head, 2f); Do("wait 0.02"); }
		Assert.False(head);
		// Destroying a boss part adds no score.
		Assert.Equal(score, Player.Attributes.score);
		Do("load Mountain", "wait 0.1");
		Enemy_TurretMiniBossSwitch sw = Find<Enemy_TurretMiniBossSwitch>();
		Shoot(sw);
		Do("wait 4");
		Shoot(sw);
		Do("wait 4");
		// Eight seconds after the first of two switch hits, the shield and the glow are both off.
		// A further 1.1 s turns them back on.
		Assert.False(sw.shield.gameObject.activeSelf || sw.selfIllum.activeSelf);
		Do("wait 1.1");
		Assert.True(sw.shield.gameObject.activeSelf && sw.selfIllum.activeSelf);
	}

	[Fact]
	public void ShieldsAndDeadPlayersShotsDoNoDamage()
	{
		Begin("Uphill");
		Enemy_GunTrooper t = Find<Enemy_GunTrooper>("ShieldTrooper");
		Shoot(t);
		// A normal shot leaves the shield trooper at 4. A piercing shot (isExtraDamage) takes it
		// to 3.
		Assert.Equal(4f, t.Health);
		Shoot(t, 1f, true);
		Assert.Equal(3f, t.Health);
		t.invincibleOnHit = true;	// as a scene may set it: no damage until the hit's flash ends
		Shoot(t, 1f, true);
		Shoot(t, 1f, true);
		// With invincibleOnHit, the second of two quick piercing shots does nothing.
		Assert.Equal(2f, t.Health);
		Do("wait 0.4");
		Shoot(t, 1f, true);
		Assert.Equal(1f, t.Health);
		// Lives of -1 mark the player as dead, so his shot is refused and logged.
		Player.Attributes.lives = -1;
		Shoot(Find<Enemy_Bat>());
		Assert.Contains("Dead player hit enemy", Log.ToString());
		Assert.Equal(2f, Find<Enemy_Bat>().Health);
		Shoot(Find<Enemy_Bat>(), 1f, false, true);	// a shot that nobody fired still hurts
		Assert.Equal(1f, Find<Enemy_Bat>().Health);
	}

	[Fact]
	public void KnockbackIsQueuedForWalkersAndAnImpulseForBodies()
	{
		Begin("Default");
		Rigidbody2D jumper = Find<Enemy_Jumper>().GetComponent<Rigidbody2D>();
		Shoot(jumper);
		// The jumper is a body, so the hit applies an impulse: the shot's 25 velocity × 0.25
		// spread over its mass.
		Assert.Equal(25f * 0.25f / jumper.mass, jumper.velocity.x, 3);
		Do("load TutorialNew", "wait 0.1");
		Enemy_Trooper t = Find<Enemy_Trooper>();
		Go(12f);
		float x = t.transform.position.x;
		Shoot(t, 2f);
		Do("wait 0.02");
		// A walking trooper is pushed right by more than 0.5 within 0.02 s.
		Assert.True(t.transform.position.x > x + 0.5f);
	}

	[Fact]	// the shot starts inside the trooper and is past it by the next step
	public void PointBlankShotHits()
	{
		Begin("TutorialNew");
		Enemy_Trooper t = Find<Enemy_Trooper>();
		Go(20f);
		// Standing 1.1 units left of the trooper, the shot spawns inside it.
		Player.transform.position = t.transform.position + new Vector3(-1.1f, 0f, 0f);
		Do("mouse 1200 370", "mousebutton 0 down", "mousebutton 0 up", "wait 0.2");
		Assert.Equal(1, Player.Attributes.levelStats.shotsFired);
		Assert.Equal(1, Player.Attributes.levelStats.enemiesHit);
	}

	[Fact]
	public void PointsGoToTheShooterWithAPopupInHisColour()
	{
		Begin("City");
		int score = Player.Attributes.score;
		Kill(Find<Enemy_Chopper>());
		TextMesh popup = Object.FindObjectsOfType<TextMesh>().First(t => t.text == "500");
		Assert.Equal(Player.Attributes.color, popup.color);
		// The 500-point popup uses the player's colour at twice the prefab's font size.
		Assert.Equal(2 * Player.pointsDisplayPrefab.GetComponent<TextMesh>().fontSize, popup.fontSize);
		Assert.Equal(score + 500, Player.Attributes.score);
	}

	[Fact]
	public void DifficultySetsTheSpeedMultiplier()
	{
		// speedMultiplier is private, so it is read through reflection.
		FieldInfo speed = typeof(Enemy_Base).GetField("speedMultiplier", BindingFlags.Instance | BindingFlags.NonPublic);
		Begin("Default");
		Assert.Equal(1f, speed.GetValue(Find<Enemy_Critter>()));
		State.SetDifficulty(StateManager.Difficulty.Easy);
		Do("load Default", "wait 0.1");
		Assert.Equal(0.75f, speed.GetValue(Find<Enemy_Critter>()));
		State.SetDifficulty(StateManager.Difficulty.HardcoreBadass);
		Do("load Default", "wait 0.1");
		Assert.Equal(1.25f, speed.GetValue(Find<Enemy_Critter>()));
	}
}
