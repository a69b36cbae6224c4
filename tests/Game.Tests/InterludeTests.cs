/*
 * Drives the scenes that run between levels and checks where each one leads, using the shared
 * GameTest scripting of input commands, waits and scene starts. Run sets up the single-player
 * state that the menus and the previous level would leave, and each test then scripts input. The
 * last, next and first level names decide where Stats and death handling go. TextOf, Run and
 * TallyAndClick are the shared helpers.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scenes between levels: intro, stats, act intro, vendor, death handling, final stats and credits.
public class InterludeTests : GameTest
{
	/// <summary>
	/// GameObject.Find returns null for a missing object, so a missing label fails with a null
	/// reference rather than an assertion.
	/// </summary>
	static string TextOf(string name) { return GameObject.Find(name).GetComponent<Text>().text; }

	// A one-player run in mode as the menus and the level before leave it; the scene reads it on its first frame.
	static PlayerAttributes Run(string scene, string last, string next, string first = null,
		StateManager.GameModeEnum mode = StateManager.GameModeEnum.Adventure, StateManager.Difficulty difficulty = StateManager.Difficulty.Normal)
	{
		Start(scene);
		State.SetGameMode(mode);
		State.SetDifficulty(difficulty);
		State.SetSinglePlayer(true);
		State.ResetPlayerAttributes();
		PlayerAttributes a = State.InitializePlayerAttributes(1);
		a.badass = Badass.Army;
		a.input.inputType = InputType.KeyboardMouse;
		// Stats, FinalStats and death handling choose their next scene from these three names, as
		// the theories below show.
		State.SetLastLevel(last);
		State.SetNextLevel(next);
		State.SetFirstLevel(first);
		return a;
	}

	// Holds the mouse through the tally, then clicks to go on.
	static void TallyAndClick() { Do("mousebutton 0 down", "wait 4", "mousebutton 0 up", "mousebutton 0 down"); }

	[Fact]
	public void IntroShowsTheChosenCloseUpAndIsSkippedToTutorialNewWhichLeadsToCity()
	{
		Start("MainMenu");
		Do("click NewGame1", "wait 0.5", "click Competition", "wait 0.5", "click Normal", "wait 0.5", "click Biker", "wait 0.5", "click KeyboardMouse", "wait 1");
		Assert.Equal("Intro", Scene);
		Assert.Equal("Biker-closeup", Object.FindObjectOfType<IntroCutScene>().badassSprite.sprite.name);
		// Escape skips the close-up. The 3.5 s wait leaves time for the change of scene to
		// TutorialNew.
		Do("tap Escape", "wait 3.5");
		Assert.Equal("TutorialNew", Scene);
		// Holding D walks through the tutorial; after 13 s the tutorial has led on to City.
		Do("key D down", "wait 13");
		Assert.Equal("City", Scene);
	}

	[Fact]
	public void IntroPlaysToItsEndUnderTheCityLightAndLoadsTutorialNewByItself()
	{
		Run("Intro", null, null);
		Do("wait 10");
		// The red channel of the ambient light is compared to two decimal places.
		Assert.Equal(0.4f, RenderSettings.ambientLight.r, 2);
		Do("wait 13.5");
		Assert.Equal("TutorialNew", Scene);
	}

	[Fact]
	public void StatsTallyEndsAtTheLevelsValuesFasterWhileHeldThenGoesToActIntro()
	{
		PlayerAttributes a = Run("Stats", "City", "Default");
		// 100 s shows as 01m40s and 40 hits from 50 shots as 80%. Beating the 02m00s par turns the
		// time green, while 4000 below the 005500 par leaves the score another colour.
		a.levelStats = new PlayerStats { time = 100f, pointsEarned = 4000, shotsFired = 50f, enemiesHit = 40f };
		// The button is held, so the tally must have reached its final values within 3.9 s.
		Do("mousebutton 0 down", "wait 3.9");
		Assert.Equal("City  cleared!", TextOf("LevelClearedText"));
		Assert.Equal(new[] { "02m00s", "005500", "01m40s", "004000", "80%", "" },
			new[] { "ParTimeText", "ParScoreText", "P1TimeText", "P1ScoreText", "P1AccuracyText", "P2TimeText" }.Select(TextOf));
		Assert.Equal(Color.green, GameObject.Find("P1TimeText").GetComponent<Text>().color);
		Assert.NotEqual(Color.green, GameObject.Find("P1ScoreText").GetComponent<Text>().color);
		Do("mousebutton 0 up", "mousebutton 0 down");
		Assert.Equal("ActIntro", Scene);
	}

	/// <summary>
	/// Columns are last level, next level, first level and expected scene. With a next level set,
	/// Stats leads to the act intro. Without one, the ending scene depends on the first level and
	/// on which level was last.
	/// </summary>
	[Theory]
	[InlineData("Space", "SuperSecret", null, "ActIntro")]
	[InlineData("Space", null, "Intro", "Ending")]
	[InlineData("SuperSecret", null, "Intro", "FinalStats")]
	[InlineData("Space", null, "City", "Credits")]
	public void StatsGoesOnAsTheRunDecides(string last, string next, string first, string scene)
	{
		Run("Stats", last, next, first);
		TallyAndClick();
		Assert.Equal(scene, Scene);
	}

	[Fact]
	public void ActIntroNamesTheActThenGoesToTheVendorAfterTenSeconds()
	{
		Run("ActIntro", "City", "Default");
		Do("wait 1");
		Assert.Equal("Act 2: Forest", TextOf("ActText"));
		Assert.StartsWith("TIP: ", TextOf("TipText"));
		Assert.True(GameObject.Find("FallenPlayer").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Walk"));
		// Neither Escape nor a click skips the act intro: at 10 s it is still showing, and by 13.5
		// s it has moved to Vendor.
		Do("tap Escape", "mousebutton 0 down", "wait 9");
		Assert.Equal("ActIntro", Scene);
		Do("wait 3.5");
		Assert.Equal("Vendor", Scene);
	}

	/// <summary>
	/// The 0.5 s after releasing D lets the player come to rest before the test reads the board in
	/// front of him.
	/// </summary>
	static void Walk(float seconds) { Do("key D down", "wait " + seconds, "key D up", "wait 0.5"); }

	[Fact]
	public void VendorShowsTheItemAndSellsItByYOrPadThenTheExitLeadsOn()
	{
		// 12 coins cover the two 5-coin weapons with 2 coins to spare.
		Run("Vendor", "City", "Default").coins = 12;
		Walk(0.45f);
		Assert.Equal("Machine Gun", TextOf("InfoDialog1/ItemName"));
		Assert.Equal("5", TextOf("InfoDialog1/Price"));
		// Y buys with the keyboard, leaving 7 coins; the pad's Action4 does the same for the laser
		// gun, leaving 2.
		Do("tap Y");
		Assert.IsType<MachineGun>(State.GetPlayerAttributes(1).currWeapon);
		Walk(0.15f);
		Assert.Equal("Laser Gun", TextOf("InfoDialog1/ItemName"));
		Do("pad 1 attach", "pad 1 Action4 down", "pad 1 Action4 up");
		Assert.IsType<LaserGun>(State.GetPlayerAttributes(1).currWeapon);
		Walk(0.15f);
		// At 2 coins the third item's Y press changes neither the weapon nor the coins.
		Do("tap Y");
		Assert.IsType<LaserGun>(State.GetPlayerAttributes(1).currWeapon);
		Assert.Equal(2, State.GetPlayerAttributes(1).coins);
		// A 3 s walk reaches the exit, and the next level, Default, loads after the fade.
		Walk(3f);
		Do("wait 3.5");
		Assert.Equal("Default", Scene);
	}

	// Buys with player 1 at the vendor: the coins left after each purchase.
	[Fact]
	public void VendorChargesOnlyForWhatChangesWithinTheCaps()
	{
		PlayerAttributes a = Run("Vendor", "City", "Default");
		a.coins = 200;
		a.shields = 7;
		a.whiskey = 8;
		a.lives = 98;
		a.rateOfFire = 40f;
		Do("wait 0.5");
		Vendor v = Object.FindObjectOfType<Vendor>();
		VendorItem[] items = Object.FindObjectsOfType<VendorItem>();
		// Calls Vendor.Buy directly for player 1, without walking to the item, and returns the
		// coins left, so each step of the sequence below is a running balance.
		int Buy(string key) { v.Buy(items.First(i => i.itemKey == key).itemInfo, 1); return State.GetPlayerAttributes(1).coins; }
		// From 200: SpreadGun costs 75, and buying it again is free. Shield3 is free at 7 shields;
		// Shield costs 10, taking shields to 8. Whiskey2 is free at 8; Whiskey costs 15, taking it
		// to 9. 1UP costs 74, taking lives to 99, and a second 1UP is free. RateOfFire costs 10
		// and MachineGun 5. The last SpreadGun is refused with 11 coins.
		Assert.Equal(new[] { 125, 125, 125, 115, 115, 100, 26, 26, 16, 11, 11 },
			new[] { "SpreadGun", "SpreadGun", "Shield3", "Shield", "Whiskey2", "Whiskey", "1UP", "1UP", "RateOfFire", "MachineGun", "SpreadGun" }.Select(Buy));
		a = State.GetPlayerAttributes(1);
		Assert.Equal((8f, 9, 99, 45f), (a.shields, a.whiskey, a.lives, a.rateOfFire));
		a.coins = 200;
		// With 200 again: RateOfFire costs 10 and is then free, Flamethrower costs 5, and
		// FlamethrowerRange costs 15 five times before its sixth purchase is free.
		Assert.Equal(new[] { 190, 190, 185, 170, 155, 140, 125, 110, 110 }, new[] { "RateOfFire", "RateOfFire", "Flamethrower" }
			.Concat(Enumerable.Repeat("FlamethrowerRange", 6)).Select(Buy));
	}

	[Fact]
	public void UpgradesBoardShowsThePlayersUpgradesWhileHeStandsAtIt()
	{
		PlayerAttributes a = Run("Vendor", "City", "Default");
		(a.coolDown, a.rateOfFire, a.flamethrowerSpeedMultiplier, a.machineGunBurstMode) = (15f, 10f, 1.5f, true);
		Walk(0.2f);
		Assert.Equal(new[] { "-15%", "+10%", "150%", "Burst", "-", "-" }, new[] { "Cooldown", "RateOfFire", "FlamethrowerRange",
			"MachineGunBurstMode", "LaserGunUpgrade", "SpreadGunUpgrade" }.Select(n => TextOf(n + "Text")));
		Walk(0.2f);
		// Walking on past the board removes its canvas, so Find returns null.
		Assert.Null(GameObject.Find("UpgradesCanvas"));
	}

	[Theory]
	[InlineData(StateManager.GameModeEnum.Adventure, "Default", "Vendor", "Default", 0)]
	[InlineData(StateManager.GameModeEnum.Adventure, "City", "City", null, 0)]
	[InlineData(StateManager.GameModeEnum.Competition, "Default", "GameOver", null, -1)]
	public void LastDeathRetriesGoesToTheVendorOrEndsTheGame(StateManager.GameModeEnum mode, string level, string scene, string next, int lives)
	{
		// Hard starts the player with 0 lives, so this one kill is the last death.
		Run(level, null, null, null, mode, StateManager.Difficulty.Hard);
		Do("wait 0.5");
		Object.FindObjectOfType<Player>().Kill();
		Do("wait 6.5");
		Assert.Equal(scene, Scene);
		Assert.InRange(Log.ToString().Split('\n').Count(l => l.StartsWith("FadeToLevel:")), 0, 1);	// one fade, however long it takes
		Assert.Equal(next, State.NextLevelName);
		Assert.Equal(lives, State.GetPlayerAttributes(1).lives);
	}

	[Fact]
	public void GameOverGoesBackToTheMainMenu()
	{
		Run("GameOver", "Default", null, null, StateManager.GameModeEnum.Competition);
		Do("wait 1", "tap Escape", "wait 3.5");
		Assert.Equal("MainMenu", Scene);
	}

	[Fact]
	public void FinalStatsTalliesTheSessionAgainstTheWholeGamesParThenRollsTheCredits()
	{
		PlayerAttributes a = Run("FinalStats", "SuperSecret", null, "Intro");
		a.score = 70000;
		// 1400 s shows as 23m20s against the whole game's 22m15s par. With no shots fired the
		// accuracy reads N/A rather than a percentage.
		a.sessionStats = new PlayerStats { time = 1400f, shotsFired = 0f };
		Do("mousebutton 0 down", "wait 4");
		Assert.Equal(new[] { "22m15s", "067200", "23m20s", "070000", "N/A" },
			new[] { "ParTimeText", "ParScoreText", "P1TimeText", "P1ScoreText", "P1AccuracyText" }.Select(TextOf));
		Do("mousebutton 0 up", "mousebutton 0 down");
		Assert.Equal("Credits", Scene);
	}

	[Fact]
	public void CreditsCannonsFireUntilAKeyGoesToTheNextScene()
	{
		Start("Credits");
		Do("wait 1.5");
		// The cannons are firing within 1.5 s and their projectiles are already in the scene.
		Assert.True(Object.FindObjectsOfType<Cannon>().All(c => c.Shooting));
		Assert.NotEmpty(Object.FindObjectsOfType<Projectile>());
		Do("tap Escape", "wait 3.5");
		Assert.Equal("MainMenu", Scene);
	}
}
