// Each level's enemies (part of the level scenes in Levels.cs): the game's Enemy_* scripts with the children and fields
// they read, placed beyond the camera's first view so that they wait until first seen. Each enemy is tagged Enemy and
// hurts a player it touches (TriggerMediator); player shots hit its box. The critter that nests hand out is pooled.
using System.Linq;
using UnityEngine;
using static Scenes;

public static class Enemies
{
	static GameObject points, shot, blood, sparks, gibs, wreck, critter;

	internal static void Add(string level, Global global)
	{
		ObjectPool pool = Object.FindObjectOfType<ObjectPool>();
		points = global.playerArchetypeGameObject.GetComponent<Player>().pointsDisplayPrefab;
		shot = System.Array.Find(pool.objectPrefabs, p => p.name == "EnemyShot");
		blood = System.Array.Find(pool.objectPrefabs, p => p.name == "SmallBlood");
		sparks = Gore("Sparks");
		gibs = Gore("Gibs");
		wreck = Gore("Wreck");
		critter = Prefab(Critter(0f, 0f).gameObject);
		pool.objectPrefabs = pool.objectPrefabs.Concat(new[] { sparks, critter }).ToArray();
		switch (level)
		{
			case "TutorialNew": Trooper(30f, -2f); break;
			case "City":
				GunTrooper(30f, 0f, -2f, false);
				Dog(45f);
				CannonTrooper(55f, 0f, false);
				Trooper(62f, -3f);
				Chopper(75f, 8f);
				break;
			case "Default":
				Bat(32f, 3f, true);
				Critter(40f, 3f);
				Nest(50f);
				Jumper(60f);
				break;
			case "Uphill":
			case "CaveSecret":
				Bat(32f, 3f, false);
				Shield(GunTrooper(48f, 0f, -1.5f, true));
				Turret(55f, 6f);
				break;
			case "Mountain":
				Spitter(25f, 0f);
				Dog(60f);
				break;
			case "Ascension":
				CannonTrooper(30f, 6f, true);
				GunTrooper(45f, 5f, 0f, false).hasJetpack = true;
				Ship(55f, 8f);
				break;
			case "Desert":
			case "DesertSecret":
				Dino(40f, 2f);
				AncientHead(55f);
				Spitter(65f, 0f);
				break;
			case "AlienShip":
				Turret(35f, 6f);
				Ship(50f, 8f);
				Nest(65f);
				break;
			case "Space": Ship(40f, 5f); Critter(55f, 3f); break;
			case "Challenge01": case "Challenge02": case "Challenge03": case "Challenge05":
				GunTrooper(30f, 0f, -2f, false);
				Trooper(40f, -2f);
				break;
			// The endless chopper drops troopers and supplies wherever the camera is: the arena with no exit and no boss.
			case "Cave-DeathMatch": ChopperSpawner(20f, 10f); break;
		}
	}

	// A component the script's RequireComponent may have added already.
	static C Get<C>(Component on) where C : Component { return on.GetComponent<C>() ?? on.gameObject.AddComponent<C>(); }

	// A one-off effect (hit sparks, gibs, wreckage) that fades away.
	internal static GameObject Gore(string name, float lifetime = 3f)
	{
		GameObject go = Scenes.Go(name);
		go.AddComponent<SpriteRenderer>();
		go.AddComponent<ParticleSystem>();
		go.AddComponent<AudioSource>().clip = Clip(name);
		go.AddComponent<GorePiece>().lifetime = lifetime;
		return Prefab(go);
	}

	// An enemy: a w×h sprite, a body (kinematic unless it moves by physics, then with a solid box too), a trigger box
	// that takes shots and hurts on touch, and its points, popup, hit and death effects.
	static T Enemy<T>(string name, float x, float y, float w, float h, int value, bool physics = false) where T : Enemy_Base
	{
		GameObject go = Scenes.Go(name, null, x, y);
		go.tag = "Enemy";
		go.layer = LayerMask.NameToLayer("Enemy");
		go.AddComponent<SpriteRenderer>().sprite = new Sprite { name = name, size = new Vector2(w, h) };
		Rigidbody2D rb = go.AddComponent<Rigidbody2D>();
		rb.isKinematic = !physics;
		rb.mass = 4f;
		rb.gravityScale = 3f;
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(w, h);
		box.isTrigger = true;
		if (physics) go.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
		go.AddComponent<TriggerMediator>();
		T e = go.AddComponent<T>();
		e.pointsValue = value;
		e.pointsDisplayPrefab = points;
		e.hitPrefab = blood;
		e.deathPrefab = gibs;
		return e;
	}

	static T Machine<T>(T e) where T : Enemy_Base
	{
		e.hitPrefab = sparks;
		e.deathPrefab = wreck;
		e.rotateDeathPrefab = true;
		Scenes.Go("Particles", e.transform).AddComponent<ParticleSystem>();
		return e;
	}

	// A walker on the ground, facing left: the controller, the animator and the ledge check at its front foot.
	static void Walker(Enemy_Base e)
	{
		Get<CharacterController2D>(e).platformMask = 1 << LayerMask.NameToLayer("Ground") | 1 << LayerMask.NameToLayer("OnewayPlatform")
			| 1 << LayerMask.NameToLayer("Crate");
		Get<Animator>(e);
		e.transform.localScale = new Vector3(-1f, 1f, 1f);
		Scenes.Go("GroundCheck", e.transform, 0.8f, -1.2f);
	}

	static Cannon Cannon(Transform parent, float angle, float every)
	{
		Cannon c = Scenes.Go("Cannon", parent, 0f, 0.5f).AddComponent<Cannon>();
		c.projectile = shot;
		c.angleOffset = angle;
		c.shootFrequency = every;
		return c;
	}

	static Enemy_Trooper Trooper(float x, float walk)
	{
		Enemy_Trooper e = Enemy<Enemy_Trooper>("Trooper", x, 0f, 1.2f, 3f, 100);
		Walker(e);
		e.walkVel = walk;
		return e;
	}

	static Enemy_GunTrooper GunTrooper(float x, float y, float walk, bool triShot)
	{
		Enemy_GunTrooper e = Enemy<Enemy_GunTrooper>("GunTrooper", x, y, 1.2f, 3f, 150);
		Walker(e);
		GameObject arm = Scenes.Go("Arm", e.transform, 0f, 0.4f);
		arm.AddComponent<SpriteRenderer>();
		Scenes.Go("Barrel", arm.transform, 1.3f, 0f);
		e.walkVel = walk;
		e.projectile = shot;
		e.target = true;
		e.triShot = triShot;
		e.trishotClip = Clip("trishot");
		e.reloadClip = Clip("reload");
		return e;
	}

	// A riot shield that takes the trooper's non-piercing shots.
	static void Shield(Enemy_Base e)
	{
		GameObject s = Scenes.Go("Shield", e.transform, 0.8f, 0f);
		s.AddComponent<SpriteRenderer>();
		s.AddComponent<Shield>().hitClip = Clip("shield-hit", 0.2f);
		e.name = "ShieldTrooper";
	}

	static void CannonTrooper(float x, float y, bool jetpack)
	{
		Enemy_CannonTrooper e = Enemy<Enemy_CannonTrooper>("CannonTrooper", x, y, 1.2f, 3f, 200);
		Walker(e);
		e.hasJetpack = jetpack;
		if (jetpack) Scenes.Go("Jetpack", e.transform, 0.5f, 0f).AddComponent<ParticleSystem>();
		Cannon(e.transform, jetpack ? 200f : 180f, 2f);
	}

	static void Dog(float x)
	{
		Enemy_Dog e = Enemy<Enemy_Dog>("Dog", x, -0.75f, 2f, 1.5f, 200);
		Walker(e);
		e.runVel = -10f;
		Get<AudioSource>(e).clip = Clip("bark");
	}

	// A bat carrying a grenade egg, or a weapon pickup that it drops.
	static void Bat(float x, float y, bool egg)
	{
		Enemy_Bat e = Enemy<Enemy_Bat>("Bat", x, y, 1.5f, 1f, 100);
		Get<AudioSource>(e).clip = Clip("flap");
		// The wings beat as long as the flap sound, each beat sending Flap.
		Get<Animator>(e).runtimeAnimatorController = new RuntimeAnimatorController { loopLength = 1f, events = new[] { (0f, "Flap") } };
		GameObject c = Scenes.Go(egg ? "BatEgg" : "Pickup", e.transform, 0f, -0.9f);
		c.AddComponent<SpriteRenderer>();
		c.AddComponent<Rigidbody2D>().isKinematic = true;
		c.AddComponent<CircleCollider2D>().radius = 0.3f;
		c.AddComponent<CircleCollider2D>().isTrigger = true;
		if (!egg)
		{
			c.layer = LayerMask.NameToLayer("Pickups");
			c.AddComponent<Pickup>().pickupType = Pickup.PickupType.SpreadGun;
			return;
		}
		c.AddComponent<AudioSource>().clip = Clip("tick");
		BatEgg b = c.AddComponent<BatEgg>();
		b.explosionPrefab = gibs;
		b.bounceClip = Clip("bounce");
		b.launchClip = Clip("launch");
		b.pointsDisplayPrefab = points;
		b.pointsValue = 50;
		c.AddComponent<TimeBomb>();
	}

	static Enemy_Critter Critter(float x, float y)
	{
		Enemy_Critter e = Enemy<Enemy_Critter>("Critter", x, y, 0.8f, 0.8f, 50, true);
		Rigidbody2D rb = e.GetComponent<Rigidbody2D>();
		rb.mass = 1f;
		rb.gravityScale = 0f;
		rb.drag = 0.5f;
		Get<AudioSource>(e).clip = Clip("chitter", 0.5f);
		return e;
	}

	static void Nest(float x)
	{
		Enemy_CritterNest e = Enemy<Enemy_CritterNest>("CritterNest", x, -0.75f, 2f, 1.5f, 300);
		e.spawnPrefab = critter;
		e.onlyPooled = false;
		e.maxSpawn = 4;
		e.spawnFrequency = 2f;
	}

	static void Jumper(float x)
	{
		Enemy_Jumper e = Enemy<Enemy_Jumper>("Jumper", x, -1f, 1f, 1f, 75, true);
		e.gameObject.AddComponent<Animator>();
		e.gameObject.AddComponent<AudioSource>().clip = Clip("jump");
	}

	static void Spitter(float x, float y)
	{
		Enemy_Spitter e = Enemy<Enemy_Spitter>("Spitter", x, y, 2f, 2f, 150, true);
		Scenes.Go("Barrel", e.transform, -1.2f, 0.6f);
		e.projectile = shot;
		e.spitAbove = y - 1f;
	}

	static void Ship(float x, float y)
	{
		Enemy_Ship e = Machine(Enemy<Enemy_Ship>("Ship", x, y, 4f, 2f, 250));
		e.gameObject.AddComponent<AudioSource>().clip = Clip("ship-engine", 3f);
		Cannon(e.transform, 250f, 1.5f);
	}

	static void Chopper(float x, float y)
	{
		Enemy_Chopper e = Machine(Enemy<Enemy_Chopper>("Chopper", x, y, 5f, 2.5f, 500));
		Get<ConstantVelocity>(e).velocity = new Vector3(-3f, 0f, 0f);
		e.cannon = Cannon(e.transform, 225f, 1.5f);
	}

	// A chopper that keeps crossing the level, dropping troopers and now and then a pickup; it cannot be hurt.
	static void ChopperSpawner(float x, float y)
	{
		GameObject go = Scenes.Go("ChopperSpawner", null, x, y);
		go.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "chopper-spawner", size = new Vector2(5f, 2.5f) };
		Enemy_ChopperSpawner s = go.AddComponent<Enemy_ChopperSpawner>();
		ConstantVelocity cv = go.GetComponent<ConstantVelocity>();
		cv.velocity = new Vector3(-5f, 0f, 0f);
		cv.triggered = true;
		s.enemyPrefab = Prefab(Trooper(0f, -3f).gameObject);
		s.pickupPrefab = PickupPrefab("MachineGunDrop", Pickup.PickupType.MachineGun);
		s.speedBoostPrefab = PickupPrefab("SpeedBoost", Pickup.PickupType.Whiskey);
	}

	static GameObject PickupPrefab(string name, Pickup.PickupType type)
	{
		GameObject go = Scenes.Go(name);
		go.layer = LayerMask.NameToLayer("Pickups");
		go.AddComponent<SpriteRenderer>();
		go.AddComponent<Rigidbody2D>();
		go.AddComponent<BoxCollider2D>();
		go.AddComponent<BoxCollider2D>().isTrigger = true;
		go.AddComponent<Pickup>().pickupType = type;
		return Prefab(go);
	}

	// A sea serpent: its head bobs and shoots, its body stays put, and the balls between them fall when it dies.
	static void Dino(float x, float y)
	{
		Enemy_Dino e = Enemy<Enemy_Dino>("Dino", x, y, 3f, 2f, 500);
		Get<ConstantVelocity>(e).velocity = new Vector3(-2f, 0f, 0f);
		e.growlClip = Clip("growl", 1.5f);
		e.yCoeff = 2f;
		e.cannon = Cannon(e.transform, 180f, 2f);
		e.body = Scenes.Go("DinoBody", null, x + 10f, -1.5f);
		e.dinoBalls = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			GameObject b = Scenes.Go("DinoBall" + (i + 1), null, x + 2.5f * i, y);
			b.tag = "Enemy";	// its own shots pass through its neck
			b.AddComponent<SpriteRenderer>();
			b.AddComponent<Rigidbody2D>().isKinematic = true;
			b.AddComponent<CircleCollider2D>().radius = 0.5f;
			e.dinoBalls[i] = b;
		}
	}

	static void Turret(float x, float y)
	{
		Enemy_Turret e = Machine(Enemy<Enemy_Turret>("Turret", x, y, 1.5f, 1.5f, 400));
		e.gameObject.AddComponent<AudioSource>().clip = Clip("servo");
		Cannon(e.transform, 90f, 2f);
	}

	// A stone head whose flames (and the hurt circle) go on and off.
	static void AncientHead(float x)
	{
		GameObject go = Scenes.Go("AncientHead", null, x, -0.5f);
		go.tag = "Enemy";
		go.AddComponent<SpriteRenderer>();
		go.AddComponent<TriggerMediator>();
		go.AddComponent<Enemy_AncientHead>().pulse = true;
		go.GetComponent<ParticleSystem>().Play();
		CircleCollider2D c = go.GetComponent<CircleCollider2D>();
		c.radius = 1f;
		c.isTrigger = true;
		AudioSource a = go.GetComponent<AudioSource>();
		a.clip = Clip("flames");
		a.loop = true;
	}
}
