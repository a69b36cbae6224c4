// Each level's coins, crates, secrets, the super-secret exit and challenge finish lines (part of the level scenes in
// Levels.cs): a row of coins near the start (they blink and vanish after 8 s, as every coin does), a crate holding
// coins, a secret by the left wall. The AlienShip's rocket storage is placed with its hazards (Hazards.cs).
using System;
using UnityEngine;
using static Scenes;

public static class Collectibles
{
	// One secret a story level, hidden behind the start by the left wall; the IDs are SaveGame.secretIDs.
	static readonly string[] secretLevels = { "City", "Default", "Uphill", "Mountain", "Ascension", "Desert", "AlienShip", "Space" };

	internal static void Add(string level, Global global)
	{
		if (level.StartsWith("Challenge"))
		{
			Trigger("ChallengeFinish", 40f, 1f, 2f, 6f).AddComponent<ChallengeFinish>();
			return;
		}
		if (level == "Cave-DeathMatch" || level.StartsWith("Tutorial")) return;	// the tutorial has its own pickup row
		GameObject silver = Pooled("CoinSilver"), gold = Pooled("CoinGold");
		for (int i = 0; i < 4; i++) UnityEngine.Object.Instantiate(i < 3 ? silver : gold, new Vector3(4f + i, -1f, 0f), Quaternion.identity);
		Crate(12f, level == "Default", gold, silver, silver);
		int s = Array.IndexOf(secretLevels, level);
		if (s >= 0)
		{
			Secret secret = Trigger("Secret", -18f, 0f, 2f, 4f).AddComponent<Secret>();
			secret.secretID = SaveGame.secretIDs[s];
			secret.secretClip = new AudioClip { name = "secret" };
		}
		if (level == "Space") Trigger("SuperSecretExit", 30f, 0f, 2f, 4f).AddComponent<SuperSecretExit>().gameObject.AddComponent<FadeToLevel>().levelName = "SuperSecret";
	}

	static GameObject Pooled(string name) { return Array.Find(UnityEngine.Object.FindObjectOfType<ObjectPool>().objectPrefabs, p => p != null && p.name == name); }

	static GameObject Trigger(string name, float x, float y, float w, float h)
	{
		GameObject go = Zone(name, x, y, w, h);
		go.AddComponent<SpriteRenderer>();
		return go;
	}

	// A crate on the ground: brace and three slats (3-D bodies, kinematic until it breaks), its contents flung on a ring.
	static void Crate(float x, bool shake, params GameObject[] contents)
	{
		GameObject go = Scenes.Go("Crate", null, x, -0.5f);
		go.layer = LayerMask.NameToLayer("Crate");
		go.AddComponent<Rigidbody2D>().mass = 4f;	// a shaking crate hops about a third of a unit
		go.AddComponent<BoxCollider2D>().size = new Vector2(2f, 2f);
		Crate c = go.AddComponent<Crate>();
		c.shake = shake;
		c.spawnPrefab = contents;
		c.smashClip = new AudioClip { name = "crate-smash" };
		c.thudClip = new AudioClip { name = "crate-thud" };
		c.braceObject = Scenes.Go("Brace", go.transform);
		c.braceObject.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "crate-brace" };
		c.damagedSprite = new Sprite { name = "crate-brace-damaged" };
		c.hitPrefab = Pooled("CrateHit");
		GameObject death = Scenes.Go("CrateDeath");
		death.AddComponent<ParticleSystem>();
		Engine.MakePrefab(death);
		c.deathPrefab = death;
		c.slats = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject slat = c.slats[i] = Scenes.Go("Slat" + (i + 1), go.transform, 0f, 0.6f * (i - 1));
			slat.AddComponent<Rigidbody>().isKinematic = true;
			slat.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "crate-slat" };
			slat.AddComponent<CrateSlat>();
		}
	}
}
