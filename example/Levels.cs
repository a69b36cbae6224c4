// The level scenes (stand-ins for the Unity level scene files): one shared kit (ground and platforms, the camera with
// its follower, the Global object, the player archetype, the HUD, the object pool, the respawn point and checkpoints),
// then each level's own objects. Art and sound are blank placeholders.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Scenes;

public static class Levels
{
	static readonly string[] names = { "TutorialNew", "Tutorial", "City", "Default", "Uphill", "CaveSecret", "Mountain", "Ascension", "Desert", "DesertSecret", "AlienShip", "AlienShipBoss", "Space", "SuperSecret", "Challenge01", "Challenge02", "Challenge03", "Challenge05", "Cave-DeathMatch" };
	// Levels where the players fly (Player.hasJetpack, a jetpack sprite, no gravity on the player).
	static readonly string[] jetpackLevels = { "Ascension", "Space" };
	// Levels that end without a boss, and the level their exit at the end leads to.
	static readonly Dictionary<string, string> exits = new Dictionary<string, string> { { "TutorialNew", "City" }, { "CaveSecret", "Mountain" }, { "DesertSecret", "AlienShip" } };

	internal static bool TryBuild(string name)
	{
		if (Array.IndexOf(names, name) < 0) return false;
		if (name == "City") Scenes.Go("City").AddComponent<City>();	// first: its Start resets the players' records before Global's hands them out
		Global global = Scenes.Basics(false);
		Camera cam = Camera.main;
		cam.orthographicSize = 12f;
		cam.gameObject.AddComponent<CameraFollow>();
		cam.gameObject.AddComponent<UnityStandardAssets.ImageEffects.NoiseAndGrain>();
		global.debugAttributes = new Global.DebugAttributes();
		global.vortexShader = new Shader { name = "Vortex" };
		global.motionBlurShader = new Shader { name = "MotionBlur" };
		global.blurShader = new Shader { name = "Blur" };
		global.cursor = new Texture2D(32, 32) { name = "cursor" };
		DirectStart(global.debugAttributes);

		GameObject archetype = PlayerAndPool(global, Array.IndexOf(jetpackLevels, name) >= 0);

		int ground = LayerMask.NameToLayer("Ground"), oneway = LayerMask.NameToLayer("OnewayPlatform");
		Block("Ground", ground, 150f, -3.5f, 400f, 4f);
		Block("WallLeft", ground, -22f, 18f, 4f, 40f);
		Block("Platform1", oneway, 14f, 4f, 8f, 0.5f);
		Block("Platform2", oneway, 26f, 9f, 8f, 0.5f);

		GameObject respawn = Scenes.Go("Respawn");
		respawn.tag = "Respawn";
		GameObject icon = Scenes.Go("RespawnIcon", respawn.transform, 0f, 2f);
		icon.AddComponent<SpriteRenderer>();
		icon.SetActive(false);
		respawn.AddComponent<PlayerSpawn>().icon = icon;
		Zone("Checkpoint", 45f, 1f, 2f, 6f).AddComponent<Checkpoint>();
		GameObject mark = Scenes.Go("CheckpointMark", null, 90f, 0f);
		Zone("SetCheckpoint", 85f, 8f, 2f, 20f).AddComponent<SetCheckpoint>().checkpoint = mark;
		if (exits.TryGetValue(name, out string next)) Zone("Exit", 125f, 8f, 2f, 20f).AddComponent<FadeToLevel>().levelName = next;

		global.playerArchetypeGameObject = archetype;
		Hud();

		// Each level's own objects: enemies, bosses, hazards, collectibles and effects from the files beside this one;
		// below, what the player's jobs need (the tutorial's pickup row, Space's zero gravity, deathmatch spawn points).
		Hazards.Add(name, global);
		Enemies.Add(name, global);
		Bosses.Add(name, global);
		Collectibles.Add(name, global);
		Effects.Add(name, global);
		switch (name)
		{
			case "Tutorial":
			case "TutorialNew":
				Pickups(-6f, Pickup.PickupType.MachineGun, Pickup.PickupType.SpreadGun, Pickup.PickupType.LaserGun, Pickup.PickupType.Flamethrower,
					Pickup.PickupType.Pistol, Pickup.PickupType.Shield, Pickup.PickupType.Whiskey, Pickup.PickupType.Health);
				break;
			case "Space": global.zeroGravity = true; break;
			case "Cave-DeathMatch":
				for (int i = 1; i <= 3; i++) Scenes.Go("PlayerSpawn" + i, null, -6f * i, 2f);
				break;
		}
		PhysicsSettings();
		return true;
	}

	// The project's physics settings (its layer collision matrix, an engine setting): shots fly on their own layer,
	// which passes through other shots, pickups, one-way platforms and the trigger zones that only watch for players.
	static readonly Type[] zones = { typeof(Checkpoint), typeof(SetCheckpoint), typeof(Tooltip), typeof(StartBossBattle), typeof(BossWarning),
		typeof(RocketLaunch), typeof(MusicLooper), typeof(FadeOutMusic), typeof(FadeToLevel), typeof(Secret), typeof(ChallengeFinish),
		typeof(CannonTrigger), typeof(TogglePlayerCV), typeof(Quicksand), typeof(VendorItem), typeof(UpgradesDisplay) };
	internal static void PhysicsSettings()
	{
		int shots = LayerMask.NameToLayer("Projectiles"), zone = LayerMask.NameToLayer("Ignore Raycast");
		foreach (int layer in new[] { shots, zone, LayerMask.NameToLayer("Pickups"), LayerMask.NameToLayer("OnewayPlatform") }) Physics2D.IgnoreLayerCollision(shots, layer);
		foreach (GameObject go in Engine.AllObjects())
			if (go.GetComponent<Projectile>() != null) go.layer = shots;
			else if (go.GetComponent<Collider2D>() is Collider2D c && c.isTrigger && zones.Any(t => go.GetComponent(t) != null)) go.layer = zone;
	}

	// The object pool with the prefabs the game pools, and the player archetype that shoots them.
	internal static GameObject PlayerAndPool(Global global, bool jetpack)
	{
		ObjectPool pool = Scenes.Go("ObjectPool").AddComponent<ObjectPool>();
		GameObject points = Prefab(Scenes.Go("PointsDisplay"));
		points.AddComponent<TextMesh>().fontSize = 40;
		GameObject groundHit = Effect("GroundHit");
		pool.objectPrefabs = new[] {
			Shot("Shot", "PlayerProjectile", typeof(PlayerProjectile), -1f), Shot("FlamethrowerShot", "PlayerProjectile", typeof(PlayerProjectile), 0.5f, true),
			Shot("LaserShot", "PlayerProjectile", typeof(PlayerProjectile), -1f), Shot("EnemyShot", "EnemyProjectile", typeof(Projectile), -1f),
			Effect("SmallBlood"), Effect("CrateHit"), groundHit, Warning(), Coin("CoinSilver", 1, points), Coin("CoinGold", 5, points) };
		global.groundHitPrefab = groundHit;
		return Player(jetpack, points, pool.objectPrefabs);
	}

	// A level started directly (no menus before it) takes its player slot from the Global's debug attributes, as a
	// level opened in the editor would; the menus fill the slots otherwise.
	static void DirectStart(Global.DebugAttributes d)
	{
		StateManager s = StateManager.Instance;
		if (s.GetPlayerAttributes() != null) return;
		s.SetGameMode(d.gameMode);
		s.SetDifficulty(d.difficulty);
		s.SetSinglePlayer(d.singlePlayer);
		s.ResetPlayerAttributes();
		PlayerAttributes a = s.InitializePlayerAttributes(1);
		a.badass = d.badass;
		a.input.inputType = d.inputType;
		a.score = d.score;
		a.lives = d.lives;
		a.coins = d.coins;
		a.whiskey = d.whiskey;
		a.shields = d.shields;
		a.weaponShield = d.weaponShield;
		s.SetPlayerAttributes(1, a);
	}

	static GameObject Block(string name, int layer, float x, float y, float w, float h)
	{
		GameObject go = Scenes.Go(name, null, x, y);
		go.layer = layer;
		go.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
		return go;
	}

	// A pooled projectile: a trigger moved by a body without gravity; the flamethrower's burst is a particle system.
	static GameObject Shot(string name, string tag, Type type, float lifetime, bool flames = false)
	{
		GameObject go = Scenes.Go(name);
		go.tag = tag;
		go.AddComponent<SpriteRenderer>();
		if (flames) go.AddComponent<ParticleSystem>();
		go.AddComponent<AudioSource>().clip = Clip(name);
		go.AddComponent<Rigidbody2D>().gravityScale = 0f;
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(0.5f, 0.5f);
		box.isTrigger = true;
		Projectile p = (Projectile)go.AddComponent(type);
		p.modifiers = new Projectile.Modifiers();
		p.lifetime = lifetime;
		return Prefab(go);
	}

	static GameObject Warning()
	{
		GameObject go = Scenes.Go("RocketWarning");
		go.AddComponent<SpriteRenderer>();
		go.AddComponent<AudioSource>().clip = Clip("warning");
		go.AddComponent<RocketWarning>();
		return Prefab(go);
	}

	static GameObject Coin(string name, int value, GameObject points)
	{
		GameObject go = Scenes.Go(name);
		go.layer = LayerMask.NameToLayer("Pickups");
		go.AddComponent<SpriteRenderer>();
		go.AddComponent<Rigidbody2D>();
		go.AddComponent<CircleCollider2D>().radius = 0.25f;
		Coin coin = go.AddComponent<Coin>();
		coin.value = value;
		coin.clip = Clip("coin");
		coin.dropClip = Clip("coin-drop");
		coin.pointsDisplayPrefab = points;
		go.AddComponent<CircleCollider2D>().isTrigger = true;	// the pickup zone, on the coin's body
		return Prefab(go);
	}

	static GameObject Player(bool jetpack, GameObject points, GameObject[] pool)
	{
		GameObject go = Scenes.Go("Player");
		go.tag = "Player";
		go.layer = LayerMask.NameToLayer("Player");
		go.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "player", size = new Vector2(2f, 3f) };
		go.AddComponent<Rigidbody2D>().isKinematic = true;
		go.AddComponent<BoxCollider2D>().size = new Vector2(1.5f, 3f);
		go.AddComponent<CharacterController2D>().platformMask = 1 << LayerMask.NameToLayer("Ground") | 1 << LayerMask.NameToLayer("OnewayPlatform")
			| 1 << LayerMask.NameToLayer("MovingPlatform") | 1 << LayerMask.NameToLayer("Crate");
		go.AddComponent<Animator>();
		PlayerFoley foley = go.AddComponent<PlayerFoley>();
		foley.footStepClips = new[] { Clip("footstep1"), Clip("footstep2") };
		foley.thudClip = Clip("thud");
		foley.jumpClip = Clip("jump");
		foley.shoutClip = Clip("shout");
		Player p = go.AddComponent<Player>();
		p.hasJetpack = jetpack;
		p.painClip = Clip("pain");
		p.oneUpClip = Clip("1up");
		p.negativeClip = Clip("negative");
		p.pointsDisplayPrefab = points;
		p.deathPrefab = Effect("PlayerDeath");
		p.finalDeathPrefab = Effect("PlayerFinalDeath");

		GameObject shield = Scenes.Go("PlayerShield", go.transform);
		shield.AddComponent<SpriteRenderer>();
		shield.AddComponent<Shield>().hitClip = Clip("shield-hit");
		shield.SetActive(false);
		Scenes.Go("FootPuff", go.transform, 0f, -1.5f).AddComponent<ParticleSystem>();
		Scenes.Go("TriggerHelper", go.transform).AddComponent<CC2DTriggerHelper>();
		Scenes.Go("ConstantVelocity", go.transform).AddComponent<ConstantVelocity>().enabled = false;
		p.head = Scenes.Go("Head", go.transform, 0f, 1.2f);
		p.head.AddComponent<SpriteRenderer>();
		if (jetpack)
		{
			p.jetpack = Scenes.Go("Jetpack", go.transform, -0.6f, 0.2f);
			p.jetpack.AddComponent<SpriteRenderer>();
			p.jetpack.AddComponent<Jetpack>();
		}

		GameObject armGo = Scenes.Go("Arm", go.transform, 0f, 0.5f);
		armGo.AddComponent<SpriteRenderer>();
		AudioSource flame = armGo.AddComponent<AudioSource>();
		flame.clip = Clip("flamethrower");
		flame.loop = true;
		GameObject barrel = Scenes.Go("Barrel", armGo.transform, 1.2f, 0f);
		barrel.AddComponent<SpriteRenderer>().enabled = false;
		barrel.AddComponent<ParticleSystem>().emissionRate = 0f;
		AudioSource charge = barrel.AddComponent<AudioSource>();
		charge.clip = Clip("laser-charge");
		charge.loop = true;
		PlayerArm arm = armGo.AddComponent<PlayerArm>();
		arm.barrel = barrel.transform;
		arm.flamethrowerAudio = flame;
		arm.weaponSprite = Scenes.Go("Weapon", armGo.transform, 0.6f, 0f).AddComponent<SpriteRenderer>();
		arm.projectile = pool[0];
		arm.flamethrowerProjectile = pool[1];
		arm.laserProjectile = pool[2];
		arm.shotClip = Clip("shot");
		arm.machineGunClip = Clip("machinegun");
		arm.laserShotClip = Clip("laser");
		arm.spreadClip = Clip("spread");
		arm.cursorTexture = new Texture2D(32, 32) { name = "arm-cursor" };
		return go;
	}

	// The HUD: the shared part (level time, boss bar) and player 1's panel, with anchors where the others are cloned.
	static void Hud()
	{
		GameObject canvas = Scenes.Go("HUD");
		canvas.AddComponent<Canvas>();
		canvas.AddComponent<CanvasGroup>();
		HUDRenderer hud = canvas.AddComponent<HUDRenderer>();
		hud.progressBarEmpty = new Texture2D(128, 8) { name = "bar-empty" };
		hud.progressBarFull = new Texture2D(128, 8) { name = "bar-full" };
		hud.time = Scenes.Label("Time", canvas.transform);
		hud.playerHud = new GameObject[3];
		for (int i = 0; i < 3; i++) hud.playerHud[i] = Scenes.Go("PlayerHUD" + (i + 1), canvas.transform, 300f * i, 0f);
		Transform t = hud.playerHud[0].transform;
		HUDRendererPlayer h = hud.playerHud[0].AddComponent<HUDRendererPlayer>();
		h.lives = Scenes.Label("Lives", t);
		h.score = Scenes.Label("Score", t);
		h.whiskey = Scenes.Label("Whiskey", t);
		h.coins = Scenes.Label("Coins", t);
		h.shield = Scenes.Label("Shield", t);
		h.health = Scenes.Label("Health", t);
		h.healthAnimator = h.health.gameObject.AddComponent<Animator>();
		h.badassHead = Scenes.Go("BadassHead", t).AddComponent<Image>();
		h.heartImage = Scenes.Go("Heart", t).AddComponent<Image>();
		h.weaponImage = Scenes.Go("WeaponImage", t).AddComponent<Image>();
		h.heartSprites = new[] { new Sprite { name = "heart-empty" }, new Sprite { name = "heart-full" } };
		h.powerupSprites = Sprites("powerup-");
		h.powerupShieldedSprites = Sprites("powerup-shielded-");
	}

	static Sprite[] Sprites(string prefix)
	{
		return Array.ConvertAll(new[] { "pistol", "machinegun", "spreadgun", "lasergun", "flamethrower" }, w => new Sprite { name = prefix + w });
	}

	// A row of pickups on the ground, leftwards from x, 2 units apart.
	static void Pickups(float x, params Pickup.PickupType[] types)
	{
		foreach (Pickup.PickupType type in types)
		{
			GameObject go = Zone("Pickup" + type, x, -0.5f, 1f, 1f);
			go.layer = LayerMask.NameToLayer("Pickups");
			go.AddComponent<SpriteRenderer>();
			Pickup p = go.AddComponent<Pickup>();
			p.pickupType = type;
			p.value = type == Pickup.PickupType.Shield ? 5f : type == Pickup.PickupType.Health ? 1f : 0f;
			x -= 2f;
		}
	}
}
