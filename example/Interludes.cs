// The scenes between levels (stand-ins for their Unity scene files): stats tally, act intro, vendor, game over,
// final stats, credits, the intro cut scene and the ending.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Scenes;

public static class Interludes
{
	static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>
	{
		{ "Stats", Stats }, { "FinalStats", FinalStats }, { "ActIntro", ActIntro }, { "Vendor", Vendor },
		{ "GameOver", GameOver }, { "Credits", Credits }, { "Intro", Intro }, { "Ending", Ending },
	};

	// The shop's stock, left to right, as VendorItemInfoManager knows it.
	static readonly string[] Stock = { "MachineGun", "LaserGun", "Flamethrower", "SpreadGun", "RateOfFire", "Cooldown",
		"FlamethrowerRange", "MachineGunBurst", "WaveSpread", "PiercingLaser", "Shield", "Shield3", "Whiskey", "Whiskey2", "WeaponShield", "1UP" };

	internal static bool TryBuild(string name)
	{
		if (!builders.TryGetValue(name, out Action build)) return false;
		build();
		return true;
	}

	static Transform Canvas(string name = "Canvas", Transform parent = null, float x = 0f, float y = 0f)
	{
		GameObject c = Go(name, parent, x, y);
		c.AddComponent<Canvas>();
		return c.transform;
	}

	// The tally's texts: par time and score, then time, score and accuracy for each of two players.
	static T Tally<T>(string title) where T : StatsDisplayBase
	{
		Basics(true);
		Transform c = Canvas();
		Label("TitleText", c, title);
		T s = Go(typeof(T).Name, c).AddComponent<T>();
		s.drumRoll = s.gameObject.AddComponent<AudioSource>();
		s.drumRoll.clip = new AudioClip { name = "drum-roll" };
		s.drumRoll.loop = true;
		s.parTimeText = Label("ParTimeText", c);
		s.parScoreText = Label("ParScoreText", c);
		s.timeTexts = new Text[2];
		s.scoreTexts = new Text[2];
		s.accuracyTexts = new Text[2];
		for (int i = 0; i < 2; i++)
		{
			string p = "P" + (i + 1);
			s.timeTexts[i] = Label(p + "TimeText", c);
			s.scoreTexts[i] = Label(p + "ScoreText", c);
			s.accuracyTexts[i] = Label(p + "AccuracyText", c);
		}
		return s;
	}

	static void Stats()
	{
		StatsDisplay s = Tally<StatsDisplay>("STATS");
		s.levelClearedText = Label("LevelClearedText", s.transform.parent);
	}

	static void FinalStats() { Tally<FinalStatsDisplay>("FINAL STATS"); }

	static void ActIntro()
	{
		Basics(true);
		Transform c = Canvas();
		ActIntro a = Go("ActIntro", c).AddComponent<ActIntro>();
		a.actText = Label("ActText", c);
		a.actImage = Go("ActImage", c).AddComponent<Image>();
		a.actDescription = Label("ActDescription", c);
		a.tipText = Label("TipText", c);
		a.musicSource = Go("Music").AddComponent<AudioSource>();
		// The fallen player walking across the card.
		GameObject walker = Go("FallenPlayer", null, -4f, -2f);
		walker.tag = "Player";
		walker.AddComponent<SpriteRenderer>();
		walker.AddComponent<Animator>();
	}

	// The shop: the player walks past the upgrades board and the stock; standing at an item shows that player's dialog
	// above it; the exit on the right leads to the next level.
	static void Vendor()
	{
		Global g = Basics(false);
		g.cursor = new Texture2D(32, 32) { name = "cursor" };
		Camera.main.orthographicSize = 12f;
		Camera.main.gameObject.AddComponent<CameraFollow>();
		GameObject ground = Go("Ground", null, 30f, -3.5f);
		ground.layer = LayerMask.NameToLayer("Ground");
		ground.AddComponent<BoxCollider2D>().size = new Vector2(120f, 4f);
		Go("Respawn").tag = "Respawn";
		g.playerArchetypeGameObject = Levels.PlayerAndPool(g, false);
		Vendor v = g.vendor = Go("Vendor").AddComponent<Vendor>();
		v.positiveClip = new AudioClip { name = "positive" };
		v.negativeClip = new AudioClip { name = "negative" };
		v.infoDialogs = new VendorItemInfoDialog[2];
		for (int i = 0; i < 2; i++)
		{
			Transform d = Canvas("InfoDialog" + (i + 1));
			VendorItemInfoDialog dialog = v.infoDialogs[i] = d.gameObject.AddComponent<VendorItemInfoDialog>();
			dialog.itemName = Label("ItemName", d);
			dialog.description = Label("Description", d);
			dialog.price = Label("Price", d);
			d.gameObject.SetActive(false);
		}
		GameObject board = Trigger("UpgradesBoard", 4f, 2f, 4f);
		Transform bc = Canvas("UpgradesCanvas", board.transform, 0f, 4f);
		UpgradesDisplayCanvas c = board.AddComponent<UpgradesDisplay>().displayCanvas = bc.gameObject.AddComponent<UpgradesDisplayCanvas>();
		c.cooldownText = Label("CooldownText", bc);
		c.rateOfFireText = Label("RateOfFireText", bc);
		c.flamethrowerRangeText = Label("FlamethrowerRangeText", bc);
		c.machineGunBurstModeText = Label("MachineGunBurstModeText", bc);
		c.laserGunUpgradeText = Label("LaserGunUpgradeText", bc);
		c.spreadGunUpgradeText = Label("SpreadGunUpgradeText", bc);
		bc.gameObject.SetActive(false);
		for (int i = 0; i < Stock.Length; i++)
		{
			GameObject item = Trigger("Item-" + Stock[i], 9f + 3f * i, 1.5f, 2f);
			item.AddComponent<SpriteRenderer>();
			item.AddComponent<VendorItem>().itemKey = Stock[i];
		}
		v.fadeToLevel = Trigger("Exit", 9f + 3f * Stock.Length + 2f, 2f, 6f).AddComponent<FadeToLevel>();
		Levels.PhysicsSettings();
	}

	// A trigger standing on the ground (its top at y = -1.5).
	static GameObject Trigger(string name, float x, float width, float height) { return Zone(name, x, -1.5f + height / 2f, width, height); }

	static void GameOver()
	{
		Basics(true);
		Label("GameOverText", Canvas(), "GAME OVER");
		Go("GameOver").AddComponent<GameOver>();
	}

	// The credits roll; its cannons fire decoration shots (taken from the pool) while it runs.
	static void Credits()
	{
		Basics(true);
		Label("CreditsText", Canvas(), "CREDITS");
		Go("Credits").AddComponent<Credits>().nextScene = "MainMenu";
		GameObject shot = Go("CreditsShot");
		shot.AddComponent<SpriteRenderer>();
		shot.AddComponent<Rigidbody2D>().gravityScale = 0f;
		Projectile p = shot.AddComponent<Projectile>();
		p.lifetime = 2f;
		p.modifiers = new Projectile.Modifiers();
		Engine.MakePrefab(shot);
		GameObject pool = Go("ObjectPool");
		pool.AddComponent<ObjectPool>().objectPrefabs = new[] { shot };
		GameObject cannons = Go("CreditsCannons", null, 0f, -4f);
		cannons.AddComponent<SpriteRenderer>();
		for (int i = 0; i < 2; i++)
		{
			Cannon cannon = Go("Cannon" + (i + 1), cannons.transform, i == 0 ? -6f : 6f).AddComponent<Cannon>();
			cannon.projectile = shot;
			cannon.angleOffset = 90f;
			cannon.playAudio = false;
			cannon.speedMultiplier = 0.25f;
		}
		cannons.AddComponent<CreditsCannons>();
	}

	static void Intro()
	{
		Basics(true);
		IntroCutScene cut = Go("IntroCutScene").AddComponent<IntroCutScene>();
		cut.badassSprite = Go("BadassCloseup", cut.transform).AddComponent<SpriteRenderer>();
		cut.subtitleText = Label("SubtitleText", Canvas());
		// Its 20-s clip: the city shots under the city's light, then the default light, and the first level at the end.
		cut.gameObject.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController
			{ events = new[] { (4f, "SetCityLighting"), (16f, "SetDefaultLighting"), (20f, "LoadFirstLevel") } };
	}

	// No script in src drives the Ending, and none says where it leads: only the Global that Global.Start expects
	// there (it names "Ending" among its menu-like scenes).
	static void Ending() { Basics(true); }
}
