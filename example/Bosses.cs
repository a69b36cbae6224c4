// Each level's boss (part of the level scenes in Levels.cs): the game's boss scripts with the children, cannons and
// fields they read, in the arena right of the arena trigger (StartBossBattle, placed by Hazards.cs; the camera locks
// there), which is pointed at the boss and the HUD. Parts that are enemies of their own (the critter boss's head, the
// mini-boss's switch) come with their boss. Lasers pulse to the Global's music sync (Hazards.cs). Every boss is built
// inactive and switched on once its fields are set, as a scene object wakes with its fields loaded. Art and sound are
// blank placeholders.
using System.Collections.Generic;
using UnityEngine;
using static Scenes;

public static class Bosses
{
	static ObjectPool pool;
	static GameObject points, shot, hit, blast, grenade, missile, critter;
	static HUDRenderer hud;
	static Transform player;
	static float ax;	// the arena's centre (x): the trigger's, where the camera locks on y=8 with the ground near the bottom

	internal static void Add(string level, Global global)
	{
		StartBossBattle trigger = Object.FindObjectOfType<StartBossBattle>();
		ax = trigger ? trigger.transform.position.x : Hazards.ArenaX;
		hud = Object.FindObjectOfType<HUDRenderer>();
		player = global.playerArchetypeGameObject.transform;
		points = player.GetComponent<Player>().pointsDisplayPrefab;
		pool = Object.FindObjectOfType<ObjectPool>();
		shot = System.Array.Find(pool.objectPrefabs, p => p.name == "EnemyShot");
		System.Func<GameObject> build = level switch
		{
			"City" => Chopper, "Default" => CritterBoss, "Uphill" => TurretBoss, "Mountain" => MiniBoss,
			"Ascension" => RocketBoss, "Desert" => DinoBoss, "AlienShipBoss" => ShipBoss, "Space" or "SuperSecret" => CritterBoss2, _ => null
		};
		if (build == null) return;
		Prefabs();
		GameObject boss = build();
		boss.SetActive(true);
		foreach (StartBossBattle s in Object.FindObjectsOfType<StartBossBattle>())
		{
			if (!s.boss) s.boss = boss;
			if (!s.hudRenderer) s.hudRenderer = hud;
		}
	}

	static Sprite Art(string name, float w, float h) { return new Sprite { name = name, size = new Vector2(w, h) }; }
	static void Pool(params GameObject[] more)
	{
		var list = new List<GameObject>(pool.objectPrefabs);
		list.AddRange(more);
		pool.objectPrefabs = list.ToArray();
	}

	// The shared prefabs: the pooled hit sparks, grenades, missiles and critters, and the blast a boss part leaves.
	static void Prefabs()
	{
		hit = Enemies.Gore("BossHit", 2f);
		blast = Enemies.Gore("BossBlast", 2f);
		grenade = Part("BossGrenade", null, 0f, 0f, 0.6f, 0.6f, false);
		grenade.tag = "EnemyProjectile";
		grenade.AddComponent<Rigidbody2D>().gravityScale = 2f;
		grenade.AddComponent<CircleCollider2D>().radius = 0.3f;
		grenade.AddComponent<AudioSource>().clip = Clip("fuse", 4f);
		BatEgg egg = grenade.AddComponent<BatEgg>();
		egg.explosionPrefab = blast;
		egg.bounceClip = Clip("bounce");
		egg.poolOnDestroy = egg.triggered = true;
		grenade.AddComponent<TimeBomb>().activateOnStart = true;
		missile = Part("BossMissile", null, 0f, 0f, 1.2f, 0.5f, false);
		missile.tag = "EnemyProjectile";
		missile.AddComponent<Rigidbody2D>().gravityScale = 0f;
		missile.AddComponent<AudioSource>().clip = Clip("missile");
		Projectile m = missile.AddComponent<Projectile>();
		m.modifiers = new Projectile.Modifiers();
		m.damage = 2f;
		critter = Part("BossCritter", null, 0f, 0f, 0.8f, 0.8f, true);
		Rigidbody2D rb = critter.AddComponent<Rigidbody2D>();
		rb.gravityScale = 0f;
		rb.drag = 0.5f;
		critter.AddComponent<AudioSource>().clip = Clip("chitter", 0.5f);
		Enemy_Critter c = critter.AddComponent<Enemy_Critter>();
		c.pointsValue = 100;
		c.pointsDisplayPrefab = points;
		c.hitPrefab = hit;
		c.deathPrefab = blast;
		Pool(hit, Prefab(grenade), Prefab(missile), Prefab(critter));
	}

	// A part of a boss: a w×h sprite tagged Enemy (its own shots pass it), a trigger box that takes player shots and,
	// with hurt, hurts a player who touches it (TriggerMediator).
	static GameObject Part(string name, Transform parent, float x, float y, float w, float h, bool hurt, bool box = true)
	{
		GameObject go = Scenes.Go(name, parent, x, y);
		go.tag = "Enemy";
		go.layer = LayerMask.NameToLayer("Enemy");
		go.AddComponent<SpriteRenderer>().sprite = Art(name, w, h);
		if (box) Box(go, w, h);
		if (hurt) go.AddComponent<TriggerMediator>();
		return go;
	}

	// A boss: a part with a kinematic body, built inactive; its points, hit sparks and death blast.
	static T Boss<T>(string name, float x, float y, float w, float h, bool hurt = true, bool box = true) where T : Enemy_Base
	{
		GameObject go = Part(name, null, x, y, w, h, hurt, box);
		go.SetActive(false);
		go.AddComponent<Rigidbody2D>().isKinematic = true;
		T e = go.AddComponent<T>();
		e.pointsValue = 5000;
		e.pointsDisplayPrefab = points;
		e.hitPrefab = hit;
		e.deathPrefab = blast;
		return e;
	}

	static Cannon Cannon(string name, Transform parent, float x, float y, float angle, float every, GameObject projectile = null)
	{
		Cannon c = Scenes.Go(name, parent, x, y).AddComponent<Cannon>();
		c.projectile = projectile ?? shot;
		c.angleOffset = angle;
		c.shootFrequency = every;
		return c;
	}

	static BoxCollider2D Box(GameObject go, float w, float h)
	{
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(w, h);
		box.isTrigger = true;
		return box;
	}

	// A child that switches on with the fight and hurts a player who touches the boss: a trigger on the layer shots fly
	// through (Levels.PhysicsSettings), so they still meet the boss's own box.
	static GameObject Hurt(string name, Transform parent, float w, float h)
	{
		GameObject go = Scenes.Go(name, parent);
		go.tag = "Enemy";
		go.layer = LayerMask.NameToLayer("Ignore Raycast");
		Box(go, w, h);
		go.AddComponent<TriggerMediator>();
		go.SetActive(false);
		return go;
	}

	static GameObject Lamp(string name, Transform parent)
	{
		GameObject go = Scenes.Go(name, parent);
		go.AddComponent<SpriteRenderer>();
		go.SetActive(false);
		return go;
	}

	static Laser Laser(string name, Transform parent, float y, Vector2 direction)
	{
		GameObject go = Scenes.Go(name, parent, 0f, y);
		go.tag = "Enemy";
		go.AddComponent<LineRenderer>();
		go.AddComponent<AudioSource>().clip = Clip("laser-beam");
		Laser l = go.AddComponent<Laser>();
		l.direction = direction;
		l.damageMask = 1 << LayerMask.NameToLayer("Player");
		l.groundMask = 1 << LayerMask.NameToLayer("Ground");
		return l;
	}

	// City: the chopper waits off screen right; revealed, it crosses once in the dark, then each pass it turns
	// lit and shootable (collider, damage trigger, glow, light) and fires. Its wreck burns as it falls.
	static GameObject Chopper()
	{
		Enemy_ChopperBoss e = Boss<Enemy_ChopperBoss>("ChopperBoss", ax + 34f, 14f, 8f, 3f, false, false);
		PolygonCollider2D poly = e.gameObject.AddComponent<PolygonCollider2D>();
		poly.size = new Vector2(8f, 3f);
		poly.isTrigger = true;
		poly.enabled = false;
		e.GetComponent<ConstantVelocity>().velocity = new Vector3(-10f, 0f, 0f);
		Transform t = e.transform;
		e.GetComponent<SpriteRenderer>().sprite = Art("chopper-dark", 8f, 3f);
		e.mainSprite = Art("chopper", 8f, 3f);
		e.mainMaterial = new Material { name = "chopper-lit" };
		e.firstDamagedState = Art("chopper-damaged1", 8f, 3f);
		e.secondDamagedState = Art("chopper-damaged2", 8f, 3f);
		Hurt("PlayerDamageTrigger", t, 8f, 3f);
		Lamp("Glow", t).AddComponent<Light2D>();
		Lamp("Light", t).AddComponent<Light>();
		Lamp("SelfIllum", t);
		e.cannon = Cannon("Cannon", t, -2f, -1.2f, 250f, 1.5f);
		e.cannon.shotCount = 3;
		e.grenadeCannon = Cannon("GrenadeCannon", t, 0f, -1.5f, 270f, 3f, grenade);
		e.grenadeCannon.speedMultiplier = 0.2f;
		e.trooperCannon = Cannon("TrooperCannon", t, 2f, -1.5f, 270f, 4f);
		e.laser = Laser("Laser", t, -1.5f, Vector2.down);
		e.hudRenderer = hud;
		GameObject wreck = Scenes.Go("ChopperWreck");
		wreck.AddComponent<SpriteRenderer>().sprite = Art("chopper-wreck", 8f, 3f);
		wreck.AddComponent<Rigidbody2D>();
		wreck.AddComponent<ChopperBossDeath>().explosionPrefab = blast;
		e.deathPrefab = Prefab(wreck);
		return e.gameObject;
	}

	// Default (forest): the critter boss fades in, then loops home (spawning critters) → volleys → along its path →
	// volleys, while the shielded cannon rig above the arena fires. Its head can be shot off on its own.
	static GameObject CritterBoss()
	{
		Enemy_CritterBoss e = Boss<Enemy_CritterBoss>("CritterBoss", ax + 12f, 9f, 5f, 4f, false);
		Transform t = e.transform;
		e.GetComponent<Collider2D>().enabled = false;
		e.GetComponent<SpriteRenderer>().material.color = new Color(1f, 1f, 1f, 0f);
		e.gameObject.AddComponent<AudioSource>().clip = Clip("flap");
		// The wings beat as long as the flap sound, each beat sending Flap.
		e.gameObject.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController { loopLength = 1f, events = new[] { (0f, "Flap") } };
		Hurt("PlayerDamageTriggers", t, 5f, 4f);
		Scenes.Go("Barrel", t, -2f, -1f);
		GameObject head = Part("Head", t, 0f, 2.6f, 2f, 1.5f, false);
		Enemy_CritterBossHead h = head.AddComponent<Enemy_CritterBossHead>();
		h.health = 10f;
		h.hitPrefab = hit;
		h.deathPrefab = blast;
		e.path = new GameObject[5];
		float[] path = { 14f, 9f, 6f, 13f, 3f, 8f, 6f, 3f, 12f, 5f };
		for (int i = 0; i < 5; i++) e.path[i] = Scenes.Go("CritterBossPath" + (i + 1), null, ax + path[2 * i], path[2 * i + 1]);
		e.critterSpawn = new[] { critter };
		e.projectile = shot;
		e.hudRenderer = hud;
		GameObject rig = Scenes.Go("CritterBossCannons", null, ax, 16f);
		rig.AddComponent<SpriteRenderer>().sprite = Art("cannon-rig", 6f, 1.5f);
		(e.cannonMovement = rig.AddComponent<SinMove_VLS>()).enabled = false;
		GameObject shield = Scenes.Go("CannonShield", rig.transform);
		shield.AddComponent<SpriteRenderer>();
		(e.cannonShield = shield.AddComponent<Shield>()).hitClip = Clip("shield-hit");
		e.cannons = new[] { Cannon("CannonLeft", rig.transform, -2f, -1f, 250f, 2.5f), Cannon("CannonRight", rig.transform, 2f, -1f, 290f, 2.5f) };
		foreach (Cannon c in e.cannons) c.gameObject.SetActive(false);
		return e.gameObject;
	}

	// Uphill (cave): the turret boss aims at the player (its up axis, where its cannons point) and alternates a
	// regular phase (grenades too below half health) with a spinning spray; a player still on the pistol then gets a
	// machine gun shot out to him.
	static GameObject TurretBoss()
	{
		Enemy_TurretBoss e = Boss<Enemy_TurretBoss>("TurretBoss", ax + 12f, 0.5f, 4f, 4f);
		Transform t = e.transform;
		e.startingHealth = 60f;
		e.gameObject.AddComponent<AudioSource>().clip = Clip("servo");
		e.regularCannon = Cannon("RegularCannon", t, 0f, 2f, 90f, 1.5f);
		e.regularCannon.shotCount = 3;
		e.grenadeCannon = Cannon("GrenadeCannon", t, 0f, 2f, 100f, 3f, grenade);
		e.grenadeCannon.speedMultiplier = 0.4f;
		e.sprayCannon = Cannon("SprayCannon", t, 0f, 2f, 90f, 0.15f);
		GameObject drop = Part("PowerupDrop", null, 0f, 0f, 1f, 1f, false);
		drop.tag = "Untagged";
		drop.layer = LayerMask.NameToLayer("Pickups");
		drop.AddComponent<Rigidbody2D>();
		drop.AddComponent<CircleCollider2D>().radius = 0.4f;
		drop.AddComponent<Pickup>().pickupType = Pickup.PickupType.MachineGun;
		e.powerupCannon = Cannon("PowerupCannon", t, 0f, 2f, 90f, 10f, Prefab(drop));
		e.powerupCannon.allowInstantiation = e.powerupCannon.onlyPooled = e.powerupCannon.ignoreVisibility = true;
		e.powerupCannon.speedMultiplier = 0.4f;
		e.modeChangeClip = Clip("mode-change");
		e.hudRenderer = hud;
		return e.gameObject;
	}

	// Mountain: the mini-boss (the level's only boss; it ends nothing) lobs grenades, faster as it weakens. Its
	// shield drops for 5 s while its switch on the floor behind it is shot; dead, it gives the camera back to the
	// player (its cameraTarget), who goes on through the level.
	static GameObject MiniBoss()
	{
		Enemy_TurretMiniBoss e = Boss<Enemy_TurretMiniBoss>("TurretMiniBoss", ax + 10f, 10f, 3f, 3f);
		Transform t = e.transform;
		e.startingHealth = 30f;
		e.gameObject.AddComponent<AudioSource>().clip = Clip("servo");
		GameObject shield = Scenes.Go("Shield", t);
		shield.AddComponent<SpriteRenderer>().sprite = Art("mini-boss-shield", 4f, 4f);
		shield.AddComponent<Shield>().hitClip = Clip("shield-hit");
		GameObject glow = Scenes.Go("SelfIllum", t);
		glow.AddComponent<SpriteRenderer>();
		e.grenadeCannon = Cannon("GrenadeCannon", t, 0f, 1.5f, 90f, 2.5f, grenade);
		e.grenadeCannon.speedMultiplier = 0.4f;
		(e.cannonMovement = e.gameObject.AddComponent<SinMove_VLS>()).enabled = false;
		e.cameraTarget = player;
		e.hudRenderer = hud;
		Enemy_TurretMiniBossSwitch s = Part("MiniBossSwitch", null, ax + 16f, -0.5f, 1f, 2f, false).AddComponent<Enemy_TurretMiniBossSwitch>();
		s.shield = shield.GetComponent<Shield>();
		s.selfIllum = glow;
		return e.gameObject;
	}

	// Ascension: the rocket dives through the arena; at each exit it flips, re-enters at another x and fires its
	// cannons, adding missiles (and its open sprite) below half health, faster as it weakens.
	static GameObject RocketBoss()
	{
		Enemy_RocketBoss e = Boss<Enemy_RocketBoss>("RocketBoss", ax + 10f, 30f, 3f, 8f);
		Transform t = e.transform;
		e.positionRange = 6f;
		e.GetComponent<SpriteRenderer>().sprite = e.defaultSprite = Art("rocket", 3f, 8f);
		e.openSprite = Art("rocket-open", 3f, 8f);
		e.projectileCannons = new[] { Cannon("CannonLeft", t, -1.5f, 0f, 90f, 1f), Cannon("CannonRight", t, 1.5f, 0f, 90f, 1f) };
		e.missileCannons = new[] { Cannon("MissileLeft", t, -1.5f, 2f, 90f, 2f, missile), Cannon("MissileRight", t, 1.5f, 2f, 90f, 2f, missile) };
		e.hudRenderer = hud;
		return e.gameObject;
	}

	// Desert: the serpent's head charges while it growls, bobs, faces and shoots the player (more shots as it
	// weakens); below half health the cannons on its body join in. Dead, the balls of its neck fall.
	static GameObject DinoBoss()
	{
		Enemy_DinoBoss e = Boss<Enemy_DinoBoss>("DinoBoss", ax + 12f, 6f, 3f, 2f);
		e.gameObject.AddComponent<ConstantVelocity>().velocity = new Vector3(-0.3f, 0f, 0f);
		e.growlClip = Clip("growl", 2f);
		e.yCoeff = 3f;
		(e.cannon = Cannon("Cannon", e.transform, -1.5f, 0f, 180f, 2f)).enabled = false;
		e.body = Part("DinoBossBody", null, ax + 22f, 0.5f, 4f, 4f, true);
		e.secondaryCannons = new[] { Cannon("CannonHigh", e.body.transform, -1f, 2f, 135f, 2f), Cannon("CannonLow", e.body.transform, -2f, 0f, 160f, 2f) };
		foreach (Cannon c in e.secondaryCannons) c.enabled = false;
		e.balls = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			GameObject b = Scenes.Go("DinoBossBall" + (i + 1), null, ax + 14f + 2f * i, 6f);
			b.tag = "Enemy";
			b.AddComponent<SpriteRenderer>().sprite = Art("dino-ball", 1f, 1f);
			b.AddComponent<Rigidbody2D>().isKinematic = true;
			b.AddComponent<CircleCollider2D>().radius = 0.5f;
			e.balls[i] = b;
		}
		e.hudRenderer = hud;
		return e.gameObject;
	}

	// AlienShipBoss: the ship's core is not hit itself; its health is its turrets'. Revealed, the turrets and their
	// cannons wake, two pulsing lasers sweep round (reversing on a loop), and the boss bar shows.
	static GameObject ShipBoss()
	{
		GameObject go = Scenes.Go("ShipBoss", null, ax + 8f, 9f);
		go.SetActive(false);
		go.AddComponent<SpriteRenderer>().sprite = Art("ship-core", 12f, 8f);
		Enemy_ShipBoss e = go.AddComponent<Enemy_ShipBoss>();
		e.turrets = new Enemy_Turret[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject tg = Part("ShipTurret" + (i + 1), go.transform, -5f + 5f * i, -4.5f, 1.5f, 1.5f, true);
			tg.AddComponent<Rigidbody2D>().isKinematic = true;
			tg.AddComponent<AudioSource>().clip = Clip("servo");
			Enemy_Turret t = e.turrets[i] = tg.AddComponent<Enemy_Turret>();
			t.enabled = false;
			t.pointsValue = 400;
			t.pointsDisplayPrefab = points;
			t.hitPrefab = hit;
			t.deathPrefab = blast;
			Cannon("Cannon", tg.transform, 0f, 0.5f, 90f, 2f).gameObject.SetActive(false);
		}
		GameObject pivot = Scenes.Go("LaserPivot", go.transform, 0f, -2f);
		(e.laserRotation = pivot.AddComponent<ConstantRotation>()).degreesPerSecond = 20f;
		e.laserRotation.enabled = false;
		e.lasers = new[] { Laser("LaserLeft", pivot.transform, 0f, new Vector2(-1f, -1f)), Laser("LaserRight", pivot.transform, 0f, new Vector2(1f, -1f)) };
		foreach (Laser l in e.lasers) l.gameObject.SetActive(false);
		e.hudRenderer = hud;
		return go;
	}

	// Space (the last level) and SuperSecret: the critter queen floats in her cage (the ceiling and far wall of the
	// arena), lunges at the player every 10 s and fires; the first time she falls below half health her extra cannons
	// and the critter cannon join. Dead, her body parts scatter, the run's achievements are set and the game goes on to
	// Stats.
	static GameObject CritterBoss2()
	{
		Enemy_CritterBoss2 e = Boss<Enemy_CritterBoss2>("CritterBoss2", ax + 10f, 8f, 5f, 5f);
		Transform t = e.transform;
		Rigidbody2D rb = e.GetComponent<Rigidbody2D>();
		rb.isKinematic = false;
		rb.gravityScale = 0f;
		rb.mass = 4f;
		rb.drag = 2f;
		foreach (float[] w in new[] { new[] { 0f, 24.5f, 60f, 1f }, new[] { 28f, 10f, 1f, 30f } })	// her cage: shots knock her about
		{
			GameObject wall = Scenes.Go("ArenaCage", null, ax + w[0], w[1]);
			wall.layer = LayerMask.NameToLayer("Ground");
			wall.AddComponent<BoxCollider2D>().size = new Vector2(w[2], w[3]);
		}
		e.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(5f, 5f);
		e.gameObject.AddComponent<Animator>();
		e.GetComponent<AudioSource>().clip = Clip("growl", 2f);
		e.baseCannons = new[] { Cannon("Cannon", t, 0f, 2.5f, 90f, 2f), Cannon("CannonLeft", t, -2f, 2f, 120f, 2.5f), Cannon("CannonRight", t, 2f, 2f, 60f, 2.5f) };
		e.extraCannons = new[] { Cannon("ExtraLeft", t, -2.5f, 0f, 150f, 1.5f), Cannon("ExtraRight", t, 2.5f, 0f, 30f, 1.5f) };
		e.critterCannon = Cannon("CritterCannon", t, 0f, 0f, 90f, 4f, critter);
		e.critterCannon.speedMultiplier = 0.2f;
		e.critterCannon.spawnLimit = 8;
		GameObject death = Scenes.Go("CritterBoss2Death");
		CritterBoss2Death d = death.AddComponent<CritterBoss2Death>();
		Rigidbody2D Piece(string name, float x, float y)
		{
			GameObject p = Scenes.Go(name, death.transform, x, y);
			p.AddComponent<SpriteRenderer>().sprite = Art("critter-queen-" + name, 1.5f, 1.5f);
			Rigidbody2D body = p.AddComponent<Rigidbody2D>();
			body.gravityScale = 0.5f;
			return body;
		}
		d.leftLeg = Piece("LeftLeg", -1f, -2f);
		d.rightLeg = Piece("RightLeg", 1f, -2f);
		d.leftArm = Piece("LeftArm", -2f, 0.5f);
		d.rightArm = Piece("RightArm", 2f, 0.5f);
		d.head = Piece("Head", 0f, 2f);
		d.torso = Piece("Torso", 0f, 0f);
		e.deathPrefab = Prefab(death);
		e.hudRenderer = hud;
		return e.gameObject;
	}
}
