// Each level's music, sound and cosmetic effects (part of the level scenes in Levels.cs): the camera's image effects,
// the Global's light, the music, the debug overlay, blood on the pooled SmallBlood, and the effects of a few levels
// (torches in the caves, a stormy sky on the Mountain, gore in the Forest, a glitching sign and an alarm light on the
// AlienShip, a rainbow in SuperSecret). Art and sound are blank placeholders.
using System;
using UnityEngine;
using UnityEngine.Audio;

public static class Effects
{
	// Levels that end without a boss: the music object is a trigger at the end of the level that fades the music out.
	static readonly string[] walkOutLevels = { "TutorialNew", "Tutorial", "CaveSecret", "DesertSecret" };
	const float LevelEnd = 120f;

	internal static void Add(string level, Global global)
	{
		Camera.main.gameObject.AddComponent<ImageEffectsManager>();
		global.gameObject.AddComponent<Light>();
		Array.Find(UnityEngine.Object.FindObjectOfType<ObjectPool>().objectPrefabs, p => p.name == "SmallBlood").AddComponent<Bloody>();
		Music(level);
		GameObject overlay = Scenes.Go("DebugOverlay");
		overlay.AddComponent<Canvas>();
		Scenes.Label("DebugStats", overlay.transform).gameObject.AddComponent<DebugDisplay>();
		Scenes.Label("DebugPlayer", overlay.transform).gameObject.AddComponent<DebugDisplay>().debugType = DebugDisplay.DebugType.Player;

		switch (level)
		{
			case "Uphill":
			case "CaveSecret":
			case "Cave-DeathMatch":
				for (int i = 0; i < 4; i++) Torch(-10f + 30f * i);
				break;
			case "Mountain":
				GameObject sky = Scenes.Go("StormSky", null, 50f, 15f);
				sky.AddComponent<MeshRenderer>().material = new Material { name = "sky" };
				Lightning l = sky.AddComponent<Lightning>();
				l.lightningMat = new Material { name = "sky-lightning" };
				l.light = Scenes.Go("LightningLight", sky.transform).AddComponent<Light>();
				l.light.enabled = false;
				l.autoStart = true;
				break;
			case "Default":
				for (int i = 0; i < 3; i++)
				{
					GameObject gore = Scenes.Go("GorePiece" + (i + 1), null, 30f + 1.5f * i, 0f);
					gore.layer = LayerMask.NameToLayer("Gore");
					gore.AddComponent<SpriteRenderer>();
					gore.AddComponent<Rigidbody2D>();
					gore.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
					gore.AddComponent<GorePiece>();
				}
				break;
			case "AlienShip":
				GameObject sign = Scenes.Go("GlitchSign", null, 20f, 6f);
				sign.AddComponent<TextMesh>().text = "W4RN1NG";
				sign.AddComponent<ScaleGlitcher>();
				RainbowSprite("AlarmLight", 30f, 8f).flash = true;
				break;
			case "SuperSecret":
				RainbowSprite("RainbowSign", 10f, 5f);
				break;
		}
	}

	// The level's music: it starts at once, or (challenges) when the player leaves the start; where a level ends
	// without a boss it is a trigger at the end that fades the music out (bosses fade it out themselves).
	static void Music(string level)
	{
		bool walkOut = Array.IndexOf(walkOutLevels, level) >= 0, challenge = level.StartsWith("Challenge");
		GameObject go = Scenes.Go("Music", null, walkOut ? LevelEnd : 4f, 0f);
		MusicLooper m = go.AddComponent<MusicLooper>();
		m.intro = new AudioClip { name = level + "-intro", length = 8f };
		m.loop = new AudioClip { name = level + "-loop", length = 30f };
		m.mixerGroup = new AudioMixerGroup { name = "Music" };
		if (!walkOut && !challenge) return;
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(2f, 40f);
		box.isTrigger = true;
		if (walkOut) go.AddComponent<FadeOutMusic>();
	}

	// A wall torch: a light and a 2-D light on a child, both flickering.
	static void Torch(float x)
	{
		GameObject go = Scenes.Go("Torch", null, x, 1f);
		go.AddComponent<SpriteRenderer>();
		go.AddComponent<Light>().range = 8f;
		Scenes.Go("Glow", go.transform).AddComponent<Light2D>().LightRadius = 6f;
		go.AddComponent<FlameFlicker>();
	}

	static Rainbow RainbowSprite(string name, float x, float y)
	{
		GameObject go = Scenes.Go(name, null, x, y);
		go.AddComponent<SpriteRenderer>();
		return go.AddComponent<Rainbow>();
	}
}
