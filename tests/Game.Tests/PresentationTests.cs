/*
 * Play-tests for the presentation layer: music and the mixer, foley, the shared and per-player
 * HUD, camera and light effects, per-level cosmetic effects, the debug overlay and movie mode.
 * Each test loads a level with Start, drives it with command strings passed to Do, and reads
 * results back from scene objects found by hierarchy path. The helpers below wrap those lookups,
 * and Wait polls a condition frame by frame until a deadline.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;
using Object = UnityEngine.Object;

// Music, foley, the HUD, image and cosmetic effects, the debug overlay and movie mode.
public class PresentationTests : GameTest
{
	static GameObject Go(string path) { return GameObject.Find(path); }
	static string Text(string path) { return Go(path).GetComponent<Text>().text; }
	static float Alpha(string path) { return Go(path).GetComponent<CanvasGroup>().alpha; }
	/// <summary>
	/// Reads the exposed MusicVolume mixer parameter in decibels; -80 is treated as silent by the
	/// tests below.
	/// </summary>
	static float Music() { Global.Instance.mixer.GetFloat("MusicVolume", out float v); return v; }
	static PlayerAttributes Player1 { get { return Object.FindObjectOfType<Player>().Attributes; } }
	static void Wait(Func<bool> done, float seconds)
	{
		// Steps one 1/60 s frame at a time and stops as soon as done() holds; for example, seconds
		// = 0.5 allows at most 30 steps. The assert after the loop fails the test if the deadline
		// passed first.
		for (int f = 0; f < seconds * 60f && !done(); f++) Do("wait 0.0167");
		Assert.True(done());
	}

	[Fact]
	public void MixerIsSetUpAndTheMusicFadesOutAtTheEndOfALevel()
	{
		Start("TutorialNew");
		Do("wait 0.5");
		Assert.Same(Global.Instance.mixerSnapshot, UnityEngine.Audio.AudioMixerSnapshot.current);
		Assert.Equal(0f, Music());
		Assert.NotNull(Go("Music").GetComponent<MusicLooper>().ActiveAudioSource);
		// Puts the player at x = 116 so that holding D finishes the level; the music is expected
		// to be part-way faded after 0.5 s and at or below -80 a second later.
		Object.FindObjectOfType<Player>().transform.position = new Vector3(116f, 0f, 0f);
		Do("key D down", "wait 0.5");
		Assert.InRange(Music(), -79f, -1f);
		Do("wait 1");
		Assert.True(Music() <= -80f);
	}

	[Fact]
	public void MusicWaitsForThePlayerThenPlaysTheIntroAndLoopsOnTheAudioClock()
	{
		Start("Challenge01");
		MusicLooper music = Object.FindObjectOfType<MusicLooper>();
		Do("wait 1");
		// No music source is active until the player gives input, even a second into the level.
		Assert.Null(music.ActiveAudioSource);
		Do("key D down", "wait 0.3", "key D up");
		Assert.Equal("Challenge01-intro", music.ActiveAudioSource.clip.name);
		// The intro is still playing 7.8 s after the key press and has switched to the looping
		// clip by 8.8 s.
		Do("wait 7.5");
		Assert.Equal("Challenge01-intro", music.ActiveAudioSource.clip.name);
		Do("wait 1");
		Assert.Equal("Challenge01-loop", music.ActiveAudioSource.clip.name);
		Assert.True(music.ActiveAudioSource.loop);
	}

	[Fact]
	public void PlayerJumpsLandsAndStopsWithFoley()
	{
		Start("Cave-DeathMatch");
		var heard = new HashSet<string>();
		Do("wait 0.5", "tap Space");
		for (int i = 0; i < 60; i++)
		{
			// The key commands replace the 0.02 s wait on steps 30 and 50, so those steps do not
			// advance time.
			Do(i == 30 ? "key D down" : i == 50 ? "key D up" : "wait 0.02");
			// Sampled on every step rather than once at the end, so a clip that plays only briefly
			// is still recorded.
			foreach (AudioSource s in Object.FindObjectsOfType<AudioSource>().Where(s => s.name == "OneShotAudio")) heard.Add(s.clip.name);
		}
		Assert.Contains("jump", heard);
		Assert.Contains("thud", heard);
		Assert.True(heard.Contains("footstep1") || heard.Contains("footstep2"));
	}

	[Fact]
	public void SharedHudTimesTheLevelClonesAPanelForPlayerTwoAndHidesWhenPausedOrLeaving()
	{
		Start("Splash");
		State.SetGameMode(StateManager.GameModeEnum.Adventure);
		State.SetSinglePlayer(false);
		State.ResetPlayerAttributes();
		for (int i = 1; i <= 2; i++)
		{
			PlayerAttributes a = State.InitializePlayerAttributes(i);
			a.badass = Badass.Army;
			// Player one gets 4 lives and player two 5, which the panels show as "04" and "05".
			a.lives = i + 3;
			State.SetPlayerAttributes(i, a);
		}
		Do("load Cave-DeathMatch", "wait 2.5");
		Assert.Equal("00m02s", Text("HUD/Time"));
		Assert.Equal(0.75f, Alpha("HUD"));
		// Player two's panel is a clone of player one's, parented under PlayerHUD2 and renumbered
		// to 2.
		Assert.Equal(2, Go("HUD/PlayerHUD2/PlayerHUD1(Clone)").GetComponent<HUDRendererPlayer>().playerNumber);
		Assert.Equal("04", Text("HUD/PlayerHUD1/Lives"));
		Assert.Equal("05", Text("HUD/PlayerHUD2/PlayerHUD1(Clone)/Lives"));
		Global.Instance.Pause();
		Do("wait 1");
		Assert.Equal("00m02s", Text("HUD/Time"));
		// While paused the clock stays at 00m02s and the shared HUD and both panels are hidden.
		Assert.Equal(new[] { 0f, 0f, 0f }, new[] { Alpha("HUD"), Alpha("HUD/PlayerHUD1"), Alpha("HUD/PlayerHUD2/PlayerHUD1(Clone)") });
		Global.Instance.Unpause();
		Do("wait 0.05");
		// After unpausing, the shared HUD returns to 0.75 alpha and the panels to full alpha.
		Assert.Equal(new[] { 0.75f, 1f, 1f }, new[] { Alpha("HUD"), Alpha("HUD/PlayerHUD1"), Alpha("HUD/PlayerHUD2/PlayerHUD1(Clone)") });
		Global.Instance.FadeToLevel("Stats", 0f);
		Do("wait 0.1");
		Assert.Equal(0f, Alpha("HUD"));
	}

	[Fact]
	public void LevelTimeReadsMinutesAndSecondsAndWrapsEachHour()
	{
		Start("Cave-DeathMatch");
		Time.BeginFrame(62f);
		Do("wait 0.1");
		Assert.Equal("01m02s", Text("HUD/Time"));
		// The expected text matches 3662 s: 61m02s with the minutes wrapping at 60 reads 01m02s.
		Time.BeginFrame(3600f);
		Do("wait 0.1");
		Assert.Equal("01m02s", Text("HUD/Time"));
	}

	[Fact]
	public void PlayerPanelShowsTheAttributesInFixedWidthsAndTheWeaponIcon()
	{
		Start("Cave-DeathMatch");
		Do("wait 0.2");
		PlayerAttributes a = Player1;
		(a.lives, a.score, a.whiskey, a.shields, a.coins, a.health, a.weaponShield) = (3, 1234, 2, 2.5f, 7, 0.5f, true);
		Do("wait 0.05");
		string[] texts = { "Lives", "Score", "Whiskey", "Shield", "Coins", "Health" };
		// Fixed widths: lives 2 digits, score 6, whiskey 2, shield "02.5", coins 3. Health 0.5 of
		// a full 4 is 12.5% and shows as "12%".
		Assert.Equal(new[] { "03", "001234", "02", "02.5", "007", "12%" }, texts.Select(t => Text("HUD/PlayerHUD1/" + t)));
		HUDRendererPlayer hud = Object.FindObjectOfType<HUDRendererPlayer>();
		Assert.True(hud.healthAnimator.GetCurrentAnimatorStateInfo(0).IsName("LowHealth"));
		Assert.Equal("powerup-shielded-pistol", hud.weaponImage.sprite.name);
		Assert.Equal("army-head", hud.badassHead.sprite.name);
		(a.health, a.weaponShield) = (4f, false);
		Do("wait 0.05");
		Assert.Equal("100%", Text("HUD/PlayerHUD1/Health"));
		Assert.True(hud.healthAnimator.GetCurrentAnimatorStateInfo(0).IsName("Regular"));
		Assert.Equal("powerup-pistol", hud.weaponImage.sprite.name);
		// 0.01 health is 0.25% yet shows "1%", so any positive health shows at least 1%; only zero
		// shows "0%".
		foreach ((float health, string shown) in new[] { (0.01f, "1%"), (0f, "0%") })
		{
			a.health = health;
			Do("wait 0.05");
			Assert.Equal(shown, Text("HUD/PlayerHUD1/Health"));
		}
	}

	[Fact]
	public void CameraGetsBloomAndGrainAndTheGlobalLightFollowsBrightness()
	{
		Start("Cave-DeathMatch");
		Do("wait 0.1");
		Camera cam = Camera.main;
		Assert.NotNull(cam.GetComponent<BloomOptimized>());
		Assert.Equal(State.FilmGrain, cam.GetComponent<NoiseAndGrain>().generalIntensity);
		Light light = Global.Instance.GetComponent<Light>();
		Assert.Equal(State.Brightness, light.intensity);
		State.SetBrightness(0.8f);
		// A new brightness reaches the light only after RefreshBrightness is called.
		Global.Instance.RefreshBrightness();
		Assert.Equal(0.8f, light.intensity);
	}

	[Fact]
	public void CosmeticEffectsRunInTheirLevels()
	{
		Start("Uphill");
		Do("wait 0.25");
		GameObject torch = Go("Torch");
		// The torch's light range over 8 and its 2D light radius over 6 must stay within 0.7–0.8
		// and agree to three decimals, so one factor scales both.
		float range = torch.GetComponent<Light>().range / 8f, radius = torch.GetComponentInChildren<Light2D>().LightRadius / 6f;
		Assert.InRange(range, 0.7f, 0.8f);
		Assert.Equal(range, radius, 3);
		GameObject blood = ObjectPool.instance.GetObjectForType("SmallBlood", false);
		Assert.True(blood.GetComponent<Bloody>() && blood.GetComponent<ParticleSystem>().enableEmission);

		Do("load Mountain");
		Lightning lightning = Object.FindObjectOfType<Lightning>();
		lightning.randomChance = 2;
		MeshRenderer sky = lightning.GetComponent<MeshRenderer>();
		// A strike enables the light and swaps the sky to "sky-lightning"; both must revert within
		// half a second.
		Wait(() => lightning.light.enabled && sky.material.name == "sky-lightning", 20f);
		Wait(() => !lightning.light.enabled && sky.material.name == "sky", 0.5f);

		Do("load AlienShip");
		Wait(() => Go("GlitchSign").transform.localScale != Vector3.one, 1f);
		Wait(() => Go("GlitchSign").transform.localScale == Vector3.one, 0.1f);
		SpriteRenderer alarm = Go("AlarmLight").GetComponent<SpriteRenderer>();
		// The alarm stays pure red while its alpha dips below 1, then it must return to full alpha
		// within 0.2 s.
		Wait(() => alarm.color.a < 1f && alarm.color.r == 1f && alarm.color.g == 0f, 0.2f);
		Wait(() => alarm.color.a >= 1f, 0.2f);

		Do("load SuperSecret", "wait 0.1");
		SpriteRenderer rainbow = Go("RainbowSign").GetComponent<SpriteRenderer>();
		Color c = rainbow.color;
		Wait(() => !rainbow.color.Equals(c), 0.2f);

		// A gore piece still exists at 29 s and must be gone by 31.5 s.
		Do("load Default", "wait 29");
		Assert.NotNull(Go("GorePiece1"));
		Do("wait 2.5");
		Assert.Null(Go("GorePiece1"));
	}

	[Fact]
	public void DebugOverlayShowsPlayerOneAndMovieModeMutesMusicAndKeepsThePanelWhilePaused()
	{
		Start("Cave-DeathMatch");
		// Holding the left mouse button for 0.6 s fires shots, which the overlay's first line
		// counts.
		Do("wait 0.1", "mousebutton 0 down", "wait 0.6", "mousebutton 0 up");
		Assert.StartsWith("Shots fired: " + Player1.levelStats.shotsFired + "\nEnemies hit: 0", Text("DebugOverlay/DebugStats"));
		Assert.NotEqual(0, Player1.levelStats.shotsFired);
		Assert.Equal("Input tyep: KeyboardMouse\n", Text("DebugOverlay/DebugPlayer"));
		// Pausing normally adds a blur to the camera and hides the player panel.
		Do("tap Escape");
		Assert.NotNull(Camera.main.GetComponent<Blur>());
		Assert.Equal(0f, Alpha("HUD/PlayerHUD1"));

		// In movie mode the music starts muted, and pausing adds no blur and hides only the shared
		// HUD, leaving the panel at full alpha.
		State.MovieMode = true;
		Do("load Cave-DeathMatch", "wait 0.1");
		Assert.Equal(-80f, Music());
		Do("tap Escape");
		Assert.True(Global.Instance.Paused);
		Assert.Null(Camera.main.GetComponent<Blur>());
		Assert.Equal((0f, 1f), (Alpha("HUD"), Alpha("HUD/PlayerHUD1")));
	}
}
