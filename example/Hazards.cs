// Each level's mechanics and hazards (part of the level scenes in Levels.cs): the tutorial's signs and info dialog;
// City's cut-scene ship and its people; a mine cart, a spike pit and a bat-egg nest in the cave; crumbling
// ledges, falling rockets, a cannon tower and a grenade launcher on the Mountain; Ascension's light and gravity and its
// homing rockets; quicksand, a cactus and a time bomb in the deserts; conveyors, beat-synced lasers, rockets and the
// rocket storage on the AlienShip; space rocks; auto-scrolling backdrops; the music sync every level's lasers follow;
// and in each boss level the boss warning and the arena trigger (the boss itself is in Bosses.cs, which names it in
// the trigger). Art and sound are blank placeholders.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static Scenes;

public static class Hazards
{
	// Where a boss level's warning and arena trigger stand; the arena lies beyond, its wall appears 22 units back.
	internal const float WarningX = 95f, ArenaX = 110f;
	// Each level with a boss (chopper, critter boss, turret boss, turret mini-boss, rocket boss, dino, ship core, critter
	// boss 2 in Space and SuperSecret) and its arena trigger: the variants also end the auto-scroll.
	static readonly Dictionary<string, Type> arenas = new Dictionary<string, Type>
	{
		{ "City", typeof(StartBossBattle) }, { "Default", typeof(StartBossBattle) }, { "Uphill", typeof(StartBossBattle) },
		{ "Mountain", typeof(StartBossBattle) }, { "Ascension", typeof(StartBossBattle_Ascension) }, { "Desert", typeof(StartBossBattle) },
		{ "AlienShipBoss", typeof(StartBossBattle_AlienShip) }, { "Space", typeof(StartBossBattle_Space) }, { "SuperSecret", typeof(StartBossBattle) },
	};
	static readonly int enemy = LayerMask.NameToLayer("Enemy"), groundLayer = LayerMask.NameToLayer("Ground");
	static ObjectPool pool;
	static GameObject points, explosion, blast;

	internal static void Add(string level, Global global)
	{
		pool = UnityEngine.Object.FindObjectOfType<ObjectPool>();
		Player player = global.playerArchetypeGameObject.GetComponent<Player>();
		points = player.pointsDisplayPrefab;
		explosion = Explosion();
		blast = Blast();
		global.musicSync = Scenes.Go("MusicSync").AddComponent<MusicSync>();
		switch (level)
		{
			case "TutorialNew": case "Tutorial": Tutorial(); break;
			case "City": City(); break;
			case "Uphill": Cave(); break;
			case "Mountain": Mountain(); break;
			case "Ascension": Ascension(); AutoScroll(new Vector3(0f, -1f, 0f)); break;
			case "Desert": case "DesertSecret": player.quicksand = Desert(); break;
			case "AlienShip": AlienShip(); break;
			case "AlienShipBoss": AutoScroll(new Vector3(-3f, 0f, 0f)); break;
			case "Space": Space(); AutoScroll(new Vector3(-2f, 0f, 0f)); break;
		}
		if (arenas.TryGetValue(level, out Type arena)) Arena(arena);
	}

	static GameObject Find(string prefab) { return Array.Find(pool.objectPrefabs, p => p.name == prefab); }

	static GameObject Shown(string name, float x, float y, float w, float h, Transform parent = null)
	{
		GameObject go = Scenes.Go(name, parent, x, y);
		go.AddComponent<SpriteRenderer>().sprite = new Sprite { name = name, size = new Vector2(w, h) };
		return go;
	}

	static GameObject Box(GameObject go, float w, float h, bool trigger)
	{
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(w, h);
		box.isTrigger = trigger;
		return go;
	}

	// The explosion every hazard here ends in: its light swells to 8 and fades, the damage circle following it.
	static GameObject Explosion()
	{
		GameObject go = Effect("Explosion");
		go.tag = "Enemy";
		go.AddComponent<CircleCollider2D>().radius = 0f;
		go.GetComponent<CircleCollider2D>().isTrigger = true;
		go.AddComponent<TriggerMediator>();
		go.AddComponent<Explosion>().rate = 16f;
		Scenes.Go("Light", go.transform).AddComponent<Light>().intensity = 0f;
		return go;
	}

	// A rocket's blast: a ring of enemy shots and an explosion.
	static GameObject Blast()
	{
		GameObject go = Scenes.Go("RocketBlast");
		ProjectileExplosion b = go.AddComponent<ProjectileExplosion>();
		b.projectilePrefab = Find("EnemyShot");
		b.spawnPrefab = explosion;
		b.audioClip = Clip("rocket-blast");
		b.countDifficultyScale = 0.5f;
		return Prefab(go);
	}

	// A rocket standing still until launched: a trigger (players, shots) around a smaller solid body that meets the ground.
	static T Rocket<T>(string id, float x, float y) where T : Rocket
	{
		GameObject go = Box(Shown(id, x, y, 1f, 2.6f), 1.2f, 2.6f, true);
		go.tag = "Enemy";
		go.layer = enemy;
		go.AddComponent<AudioSource>().clip = Clip("rocket");
		go.AddComponent<Rigidbody2D>().isKinematic = true;
		Box(go, 0.6f, 2f, false);
		T r = go.AddComponent<T>();
		r.particles = Scenes.Go("Particles", go.transform, 0f, -1.3f);
		r.particles.AddComponent<ParticleSystem>();
		r.particles.SetActive(false);
		r.explosionPrefab = blast;
		r.spawnPrefab = new GameObject[0];
		r.pointsDisplayPrefab = points;
		r.pointsValue = 500;
		r.rocketId = id;
		return r;
	}

	// What launches a rocket (or drops an egg): a trigger a player walks into, or a silo that launches once on screen.
	static RocketLaunch Launcher(GameObject target, float x, bool onVisible)
	{
		GameObject go = onVisible ? Box(Shown(target.name + "Silo", x, target.transform.position.y, 2f, 3f), 2f, 3f, true) : Zone(target.name + "Launch", x, 8f, 2f, 20f);
		RocketLaunch l = go.AddComponent<RocketLaunch>();
		l.target = target;
		l.launchOnVisible = onVisible;
		l.warningPrefab = Find("RocketWarning");
		l.warningHeight = 10f;
		return l;
	}

	// A bat egg or grenade: a trigger (players, shots, quicksand) around a solid shell that makes it bounce.
	static BatEgg Egg(string name, Transform parent, float x, float y, bool hanging)
	{
		GameObject go = Shown(name, x, y, 0.8f, 0.8f, parent);
		go.tag = "Enemy";
		go.layer = enemy;
		go.AddComponent<Rigidbody2D>().isKinematic = hanging;
		go.AddComponent<CircleCollider2D>().isTrigger = true;
		go.AddComponent<CircleCollider2D>().radius = 0.35f;
		BatEgg e = go.AddComponent<BatEgg>();
		e.explosionPrefab = explosion;
		e.bounceClip = Clip("egg-bounce");
		e.launchClip = Clip("egg-launch");
		e.pointsDisplayPrefab = points;
		e.pointsValue = 200;
		return e;
	}

	static TimeBomb Bomb(BatEgg egg)
	{
		egg.gameObject.AddComponent<AudioSource>().clip = Clip("tick");
		TimeBomb t = egg.gameObject.AddComponent<TimeBomb>();
		t.activateOnStart = true;
		return t;
	}

	// A cannon on a parent whose renderer tells whether it is on screen.
	static Cannon Cannon(GameObject parent, float y, float angle, string projectile)
	{
		Cannon c = Scenes.Go("Cannon", parent.transform, 0f, y).AddComponent<Cannon>();
		c.angleOffset = angle;
		c.projectile = Find(projectile);
		return c;
	}

	static void Tutorial()
	{
		GameObject canvas = Scenes.Go("TooltipCanvas");
		canvas.AddComponent<Canvas>();
		TooltipDisplay display = canvas.AddComponent<TooltipDisplay>();
		display.tooltipText = Scenes.Label("TooltipText", canvas.transform);
		Sign(Scenes.Go("SignMove", null, 4f, 0f), display, InputType.Multiple, "A and D walk,\\nSPACE jumps");
		GameObject aim = Scenes.Go("SignAim", null, 7.5f, 0f);
		Sign(aim, display, InputType.KeyboardMouse, "Aim with the mouse,\\nclick to shoot");
		Sign(aim, display, InputType.Joystick, "Aim with the stick,\\nX shoots");
		Sign(Scenes.Go("SignShield", null, 11f, 0f), display, InputType.Joystick, "LB raises the shield");

		GameObject dialog = Scenes.Go("InfoDialog");
		dialog.AddComponent<Canvas>();
		InfoDialog info = dialog.AddComponent<InfoDialog>();
		Scenes.Label("InfoText", dialog.transform, "Shoot everything that moves.");
		Scenes.Btn("Dismiss", dialog.transform, info.OnClick_Dismiss);
	}

	static void Sign(GameObject go, TooltipDisplay display, InputType type, string text)
	{
		if (go.GetComponent<Collider2D>() == null) Box(go, 3f, 3f, true).AddComponent<SpriteRenderer>();
		Tooltip t = go.AddComponent<Tooltip>();
		t.tooltipDisplay = display;
		t.forInputType = type;
		t.tooltipText = text;
	}

	static void City()
	{
		GameObject ship = Shown("CutSceneShip", -6f, 8f, 8f, 3f);
		ConstantVelocity cv = ship.AddComponent<ConstantVelocity>();
		cv.velocity = new Vector3(9f, 2f, 0f);
		cv.triggered = true;
		Cannon c = Cannon(ship, -1.5f, -90f, "EnemyShot");
		c.initialDelay = 0.2f;
		c.shootFrequency = 0.4f;
		ship.AddComponent<CityCutSceneShip>().cannon = c;
		GameObject death = Effect("NPCDeath");
		for (int i = 0; i < 2; i++) Box(Shown("Civilian" + (i + 1), -9f - 5f * i, -0.25f, 1f, 2.5f), 1f, 2.5f, true).AddComponent<NPC>().deathPrefab = death;
	}

	static void Cave()
	{
		GameObject cart = Box(Shown("MineCart", -12f, -0.85f, 2.5f, 1.2f), 2.5f, 1.2f, false);
		cart.AddComponent<CharacterController2D>().platformMask = 1 << groundLayer;
		cart.AddComponent<MineCart>();
		GameObject spikes = Box(Shown("Spikes", 75f, -1.2f, 4f, 0.6f), 4f, 0.6f, true);
		spikes.tag = "Enemy";
		spikes.AddComponent<TriggerMediator>();
		GameObject nest = Shown("EggNest", 40f, 10f, 2f, 1f);
		Launcher(Egg("BatEgg", nest.transform, 0f, -0.9f, true).gameObject, 36f, false);
	}

	static void Mountain()
	{
		GameObject rubble = Effect("Rubble");
		for (int i = 0; i < 3; i++)
		{
			// The ledge (first collider, the one that crumbles) and a trigger strip on its top, out of reach of a head below.
			GameObject ledge = Box(Box(Shown("Crumble" + (i + 1), 30f + 6f * i, 2.5f + 1.5f * i, 4f, 0.5f), 4f, 0.5f, false), 4f, 0.3f, true);
			ledge.layer = LayerMask.NameToLayer("OnewayPlatform");
			ledge.GetComponents<BoxCollider2D>()[1].offset = new Vector2(0f, 0.35f);
			ledge.AddComponent<AudioSource>().clip = Clip("crumble");
			Crumble c = ledge.AddComponent<Crumble>();
			c.crumblePrefab = rubble;
			c.respawnTime = 3f;
		}
		Launcher(Rocket<Rocket>("Rocket01", 20f, 11f).gameObject, 17f, false);
		Launcher(Rocket<Rocket>("Rocket02", 56f, 11f).gameObject, 56f, true);
		Scenes.Go("RocketScientist").AddComponent<RocketScientist>();

		Cannon tower = Cannon(Shown("CannonTower", 76f, 0.5f, 2f, 4f), 1.5f, 180f, "EnemyShot");
		tower.shotCount = 3;
		BatEgg grenade = Egg("Grenade", null, 0f, 0f, false);
		grenade.poolOnDestroy = true;
		Bomb(grenade);
		pool.objectPrefabs = pool.objectPrefabs.Append(Prefab(grenade.gameObject)).ToArray();
		Cannon launcher = Cannon(Shown("GrenadeLauncher", 82f, -0.5f, 2f, 2f), 0.5f, 150f, "Grenade");
		launcher.spawnLimit = 3;
		launcher.shootFrequency = 2f;
		launcher.speedMultiplier = 0.4f;
		Zone("CannonTrigger", 66f, 8f, 2f, 20f).AddComponent<CannonTrigger>().cannons = new[] { tower, launcher };
	}

	static void Ascension()
	{
		// The game's climb lies below y 0 (startY -780 to endY -315), where Ascension.cs's midPoint (startY - endY) falls
		// between the two; the kit's climb starts at y 0, so the light and gravity follow a point 60 below the camera.
		Ascension a = Scenes.Go("Ascension").AddComponent<Ascension>();
		a.cameraTarget = Scenes.Go("AscensionTarget", Camera.main.transform, 0f, -60f).transform;
		a.startY = -60f;
		a.endY = -24f;
		for (int i = 0; i < 2; i++)
		{
			HomingRocket h = Rocket<HomingRocket>("Rocket0" + (3 + i), 36f + 24f * i, -0.2f);
			h.explodeAfter = 6f;
			h.targetingDelay = 0.5f;
			Launcher(h.gameObject, 32f + 28f * i, i == 1);
		}
		Scenes.Go("RocketScientist").AddComponent<RocketScientist>();
	}

	static Quicksand Desert()
	{
		Quicksand q = Box(Shown("Quicksand", 25f, -1.25f, 10f, 1.5f), 10f, 1.5f, true).AddComponent<Quicksand>();
		Bomb(Egg("TimeBomb", null, 27f, 6f, false));
		GameObject cactus = Box(Shown("Cactus", 45f, 0f, 1.5f, 3f), 1.5f, 3f, true);
		cactus.layer = enemy;
		cactus.AddComponent<AudioSource>().clip = Clip("cactus");
		cactus.AddComponent<Cactus>();
		for (int i = 0; i < 4; i++)
		{
			GameObject needle = Box(Shown("Needle" + (i + 1), 0f, -0.9f + 0.6f * i, 0.6f, 0.15f, cactus.transform), 0.6f, 0.15f, true);
			needle.tag = "Enemy";
			needle.transform.localScale = new Vector3(i % 2 == 0 ? 1f : -1f, 1f, 1f);
			needle.GetComponent<BoxCollider2D>().enabled = false;
			Rigidbody2D rb = needle.AddComponent<Rigidbody2D>();
			rb.isKinematic = true;
			rb.gravityScale = 0.2f;
			needle.AddComponent<TriggerMediator>();
		}
		return q;
	}

	static void AlienShip()
	{
		// Each belt: a one-way platform above a walking player's head, its trigger reaching over its top; a rider falls off its ends.
		for (int i = 0; i < 2; i++)
		{
			GameObject belt = Box(Box(Shown("Conveyor" + (i + 1), 19f + 9f * i, 2.5f, 7f, 0.5f), 7f, 0.5f, false), 7f, 1f, true);
			belt.layer = LayerMask.NameToLayer("OnewayPlatform");
			belt.AddComponent<TogglePlayerCV>().targetVelocity = new Vector2(i == 0 ? -6f : 6f, 0f);
		}
		GameObject impact = Effect("LaserImpact");
		for (int i = 0; i < 2; i++)
		{
			GameObject go = Scenes.Go("Laser" + (i + 1), null, 42f + 6f * i, 10f);
			go.tag = "Enemy";
			go.AddComponent<LineRenderer>();
			go.AddComponent<AudioSource>().clip = Clip("laser-hum");
			Laser l = go.AddComponent<Laser>();
			l.direction = Vector2.down;
			l.damageMask = 1 << LayerMask.NameToLayer("Player");
			l.groundMask = 1 << groundLayer;
			l.impactPrefab = impact;
			l.initialDelay = 2 * i;
		}
		for (int i = 0; i < 4; i++) Launcher(Rocket<Rocket>("Rocket0" + (5 + i), 60f + 6f * i, 11f).gameObject, 57f + 6f * i, false);
		Scenes.Go("RocketScientist").AddComponent<RocketScientist>();
		RocketStorage s = Box(Shown("RocketStorage", 100f, 2f, 6f, 7f), 6f, 7f, true).AddComponent<RocketStorage>();
		s.explosionPrefab = explosion;
		s.cameraFadeTex = new Texture2D(4, 4) { name = "fade-white" };
		s.explosionRange = new Vector2(6f, 7f);
	}

	static void Space()
	{
		GameObject fragment = Prefab(Shown("RockFragment", 0f, 0f, 0.5f, 0.5f));
		fragment.AddComponent<Rigidbody2D>().gravityScale = 0f;
		for (int i = 0; i < 3; i++)
		{
			GameObject go = Shown("SpaceRock" + (i + 1), 30f + 14f * i, 1f + 3f * i, 2f, 2f);
			go.tag = "Enemy";
			go.layer = enemy;
			go.transform.localScale = Vector3.one * (0.5f + 0.5f * i);
			go.AddComponent<Rigidbody2D>().gravityScale = 0f;
			go.AddComponent<CircleCollider2D>().radius = 1f;
			ConstantVelocity cv = go.AddComponent<ConstantVelocity>();
			cv.velocity = new Vector3(-4f, 0f, 0f);
			cv.triggered = true;
			Scenes.Go("Particles", go.transform).AddComponent<ParticleSystem>();
			SpaceRock r = go.AddComponent<SpaceRock>();
			r.explosionPrefab = explosion;
			r.spawnPrefab = new[] { fragment, fragment, fragment };
			r.pointsDisplayPrefab = points;
			r.pointsValue = 100;
		}
	}

	// A backdrop that scrolls by itself, until an arena trigger stops every ConstantVelocity.
	static void AutoScroll(Vector3 velocity)
	{
		ConstantVelocity cv = Shown("Backdrop", 0f, 5f, 80f, 30f).AddComponent<ConstantVelocity>();
		cv.velocity = velocity;
		cv.triggered = true;
	}

	// The boss (Bosses.cs, placed after this) is then named in the trigger's boss, as a scene reference would be.
	static void Arena(Type type)
	{
		GameObject banner = Scenes.Go("BossWarningBanner");
		banner.AddComponent<Canvas>();
		Animator anim = banner.AddComponent<Animator>();
		anim.updateMode = AnimatorUpdateMode.UnscaledTime;
		GameObject warning = Zone("BossWarning", WarningX, 8f, 2f, 20f);
		warning.AddComponent<AudioSource>().clip = Clip("boss-warning");
		warning.AddComponent<BossWarning>().warningAnimator = anim;

		GameObject wall = Box(Scenes.Go("ArenaWall", null, ArenaX - 22f, 10f), 2f, 30f, false);
		wall.layer = groundLayer;
		wall.SetActive(false);
		GameObject post = Scenes.Go("ArenaBounds", null, ArenaX, 0f);
		post.SetActive(false);
		StartBossBattle s = (StartBossBattle)Zone("StartBossBattle", ArenaX, 8f, 2f, 20f).AddComponent(type);
		s.hudRenderer = UnityEngine.Object.FindObjectOfType<HUDRenderer>();
		s.activateGameObject = wall;
		s.cameraEndScale = 1.25f;
		s.preScaleBounds = Scenes.Go("LevelBounds");
		s.postScaleBounds = post;
	}
}
