/*
 * Plays through pickups and progression and checks what they leave in the player's attributes, in
 * SaveGame.data, in the log and in the Steam achievements. Some tests prepare the save by calling
 * SaveGameManager.Load or Save before they act, and then load a scene so that the scene reads that
 * state. Input is scripted with Do as keys, mouse, gamepads and menu clicks. The tests rely on
 * object names in the scenes and on exact log lines.
 */
using System.Linq;
using Steamworks;
using UnityEngine;
using Xunit;

// Pickups, progression, the save game, achievements and stats.
public class CollectibleTests : GameTest
{
	/// <summary>
	/// PlayerAttributes is read from State on every access, so each use sees the latest values.
	/// </summary>
	static PlayerAttributes P1 { get { return State.GetPlayerAttributes(1); } }
	static T[] All<T>() where T : Object { return Object.FindObjectsOfType<T>(); }
	/// <summary>
	/// This aims at a fixed screen point where the crate stands and fires for 0.3 s, then lets the
	/// shots land.
	/// </summary>
	static void ShootCrate() { Do("mouse 1000 345", "mousebutton 0 down", "wait 0.3", "mousebutton 0 up", "wait 0.4"); }

	[Fact]
	public void CoinsAddTheirValueToPointsButCoinsStopAt999()
	{
		Start("Mountain");	// started directly: 999 coins
		// Walking right for 0.4 s collects the level's row of coins, worth 1, 1, 1 and 5. That
		// gives 8 points and 8 coins collected, while the coin total stays capped at 999.
		Do("wait 0.5", "key D down", "wait 0.4", "key D up", "wait 0.1");
		Assert.Equal(999, P1.coins);
		Assert.Equal(8, P1.score);
		Assert.Equal(8, P1.levelStats.coinsCollected);
		TextMesh[] popups = All<TextMesh>().Where(t => t.name == "PointsDisplay(Clone)").ToArray();
		// Ordering as strings puts "1" before "5", which matches the expected array.
		Assert.Equal(new[] { "1", "1", "1", "5" }, popups.Select(t => t.text).OrderBy(s => s));
		Assert.All(popups, t => { Assert.Equal(20, t.fontSize); Assert.Equal(Color.green, t.color); });
	}

	[Fact]
	public void ShotCrateDamagesThenBreaksIntoSlatsAndCoinsThatBlinkAndVanish()
	{
		Start("Mountain");
		Crate crate = Object.FindObjectOfType<Crate>();
		GameObject[] slats = crate.slats;
		Do("wait 0.5");
		ShootCrate();
		// One burst leaves the crate at 1 health, and the second burst breaks it.
		Assert.Equal(1f, crate.health);
		Assert.Equal("crate-brace-damaged", crate.braceObject.GetComponent<SpriteRenderer>().sprite.name);
		Assert.NotNull(GameObject.Find("CrateHit"));
		ShootCrate();
		// A destroyed Unity object compares equal to null, which is what this check relies on.
		Assert.True(crate == null);
		Assert.NotNull(GameObject.Find("CrateDeath(Clone)"));
		// When the crate breaks, each slat is unparented, becomes a live physics body and is drawn
		// above the background.
		Assert.All(slats, s => { Assert.Null(s.transform.parent); Assert.False(s.GetComponent<Rigidbody>().isKinematic); Assert.Equal(2, s.GetComponent<Renderer>().sortingOrder); });
		Assert.Equal(4 + 3, All<Coin>().Length);	// the level's row and the crate's three
		SpriteRenderer coin = All<Coin>()[0].GetComponent<SpriteRenderer>();
		// This waits until 8 s after the level loaded, however long the earlier steps took.
		Do("wait " + (8f - Time.timeSinceLevelLoad));
		Assert.All(slats, s => Assert.True(s == null));	// flung out of sight, they removed themselves
		// Six samples taken 0.05 s apart catch the coin's blink both shown and hidden.
		float[] alphas = Enumerable.Range(0, 6).Select(_ => { Do("wait 0.05"); return coin.color.a; }).ToArray();
		Assert.Contains(0f, alphas);
		Assert.Contains(1f, alphas);
		Do("wait 11");
		Assert.Empty(All<Coin>());
	}

	// Each secret once in the save, kept from one run to the next; the eighth gives Sleuthy.
	[Fact]
	public void SecretIsSavedOnceAndTheLastOneGivesSleuthy()
	{
		Start("City");
		SaveGameManager.Load();
		// The save holds every ID except the first, so the secret that the walk left reaches is
		// the eighth.
		SaveGame.data.foundSecrets.AddRange(SaveGame.secretIDs.Skip(1));
		SaveGameManager.Save();
		Do("wait 0.5", "key A down", "wait 1.2");
		Assert.Contains("Achieved 8 of 8 secrets", Log.ToString());
		Assert.Contains("Sleuthy", SteamUserStats.Achievements);
		Start("City");	// the next run, same save folder
		Do("wait 0.5", "key A down", "wait 1.2");
		Assert.Equal(8, SaveGame.data.foundSecrets.Count);
		// Splitting on the message and skipping the first piece counts its occurrences. Across
		// both runs there is one, so finding a secret that is already saved neither adds it again
		// nor announces it again.
		Assert.Single(Log.ToString().Split("Achieved 8 of 8").Skip(1));
	}

	[Fact]
	public void SecretWithAnUnknownIdIsRefused()
	{
		Start("City");
		Object.FindObjectOfType<Secret>().secretID = "Secret99";
		Do("wait 0.5", "key A down", "wait 1.2");
		Assert.Contains("Invalid secret ID: Secret99", Log.ToString());
		// The refused ID leaves SaveGame.data null, so no save data was created.
		Assert.Null(SaveGame.data);
	}

	[Fact]
	public void SuperSecretExitStandsOnlyWithBothSecretLevelsUnlocked()
	{
		Start("MainMenu");
		SaveGameManager.Load();
		SaveGame.data.unlockedLevels.AddRange(new[] { "CaveSecret", "DesertSecret" });
		// Space is reloaded after each change because the exit is kept or removed when the level
		// loads.
		Do("load Space", "wait 0.1");
		Assert.NotNull(GameObject.Find("SuperSecretExit"));
		SaveGame.data.unlockedLevels.Remove("DesertSecret");
		Do("load Space", "wait 0.1");
		Assert.Null(GameObject.Find("SuperSecretExit"));
	}

	// The final boss's run achievements follow mode, difficulty and player count.
	[Fact]
	public void LastBossGivesTheCompetitionAndTwoPlayerAchievements()
	{
		Start("Space");
		State.SetGameMode(StateManager.GameModeEnum.Competition);
		State.SetDifficulty(StateManager.Difficulty.Hard);
		State.SetSinglePlayer(false);
		Do("wait 0.1");
		Enemy_CritterBoss2 boss = Object.FindObjectOfType<Enemy_CritterBoss2>();
		// One pooled shot, credited to the first player, is reused for every hit.
		GameObject shot = ObjectPool.instance.GetObjectForType("Shot", false);
		shot.GetComponent<Projectile>().sourceGameObject = Global.Instance.players[0].gameObject;
		boss.SendMessage("Reveal");
		// This hits the boss up to 2000 times, 0.05 s apart (100 s at most), and stops once the
		// scene leaves Space. The if (boss) check skips hits after the boss has been destroyed.
		for (int i = 0; i < 2000 && Scene == "Space"; i++) { if (boss) boss.SendMessage("Hit", shot); Do("wait 0.05"); }
		Assert.Equal("Stats", Scene);
		// The names are sorted so their order does not matter. No other achievement may be granted
		// in this setup.
		Assert.Equal(new[] { "Competition_Hard", "TwosCompany" }, SteamUserStats.Achievements.OrderBy(a => a));
	}

	// The best whole-second time stays; the challenge select shows it.
	[Fact]
	public void ChallengeFinishKeepsTheBestTime()
	{
		Start("Challenge01");
		Do("key D down", "wait 3", "key D up");
		int best = SaveGame.data.challengeParTimes["Challenge01"];
		// Par times are stored as whole seconds, and a 3 s walk finishes in between 1 and 3.
		Assert.InRange(best, 1, 3);
		// The second run idles 2 s before walking, so it is slower and must not replace the stored
		// best.
		Do("load Challenge01", "wait 2", "key D down", "wait 3", "key D up");
		// Piece 2 of the split is the log after the second load of Challenge01, so the finish was
		// reached again.
		Assert.Contains("ChallengeFinish", Log.ToString().Split("scene: Challenge01")[2]);
		Assert.Equal(best, SaveGame.data.challengeParTimes["Challenge01"]);
		Do("load MainMenu-ChallengeSelect", "wait 0.5");
		Assert.Contains(best.ToString(), All<UnityEngine.UI.Text>().Where(t => t.name == "YourTimeText").Select(t => t.text));
	}

	// Three pads join a deathmatch (the mode has no menu in src), the pistol is halved, a player respawns at its spawn.
	[Fact]
	public void DeathmatchHasThreePlayersHalvedPistolsAndOwnSpawns()
	{
		Start("MainMenu");
		Do("wait 1", "click NewGame2", "wait 1");
		State.SetGameMode(StateManager.GameModeEnum.Deathmatch);
		Do("click Normal", "wait 1");
		// Each pad is attached and pressed Action1 to join the game.
		for (int i = 1; i <= 3; i++) Do("pad " + i + " attach", "pad " + i + " Action1 down", "pad " + i + " Action1 up");
		Do("pad 1 Command down", "pad 1 Command up", "wait 1", "click Cave-DeathMatchButton", "wait 1");
		Assert.Equal("Cave-DeathMatch", Scene);
		Player[] players = Global.Instance.players;
		Assert.Equal(3, players.Length);
		Assert.All(players, p => Assert.Equal(0.75f, p.GetComponentInChildren<PlayerArm>().Weapon.baseRateOfFire));
		// Player 2 is killed. After 3 s, pressing that pad's Action4 respawns him.
		players[1].Kill();
		Do("wait 3", "pad 2 Action4 down", "pad 2 Action4 up", "wait 0.5");
		Assert.Equal(GameObject.Find("PlayerSpawn2").transform.position.x, players[1].transform.position.x);
	}

	// SteamManager starts Steam; deaths, whiskeys and 1337 reach Steam, and the stats screen reads them back.
	[Fact]
	public void SteamKeepsDeathsWhiskeysAnd1337ForTheStatsScreen()
	{
		Start("Uphill");
		Do("wait 0.1");
		Player player = Global.Instance.players[0];
		PlayerAttributes a = P1;
		// Score is set to 1336 and saved into the player, so one more point from the walk reaches
		// 1337.
		a.score = 1336;
		player.SaveAttributes(a);
		// Tapping B uses a whiskey, which is the one counted on the stats screen.
		Do("wait 0.5", "key D down", "wait 0.2", "key D up", "tap B", "wait 1");
		Assert.Contains("1337", SteamUserStats.Achievements);
		player.Kill();
		Do("load MainMenu", "wait 0.5", "click Stats", "wait 1");
		Assert.NotNull(GameObject.Find("SteamManager"));
		Assert.Contains("Received stats and achievements from Steam", Log.ToString());
		Assert.Equal("1", GameObject.Find("WhiskeysUsedText").GetComponent<UnityEngine.UI.Text>().text);
		Assert.Equal("1", GameObject.Find("DeathsText").GetComponent<UnityEngine.UI.Text>().text);
	}
}
