/*
 * Plays the menus as a player would, with clicks, hovers, keys and gamepad commands, and checks
 * the scene each choice leads to and what it stores in State. Choices made on one screen are read
 * on a later one: player count sets the slots, mode sets the difficulty and character options, and
 * the join screen records each pad. Several tests also read the log to confirm the first level was
 * loaded, since that scene change ends the menu flow.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The menu jobs, driven as a player would through the example host's menu scenes.
public class MenuTests : GameTest
{
	static string TextOf(string name) { return GameObject.Find(name).GetComponent<Text>().text; }
	/// <summary>
	/// First throws if no active button has the name, which fails the test at the lookup.
	/// </summary>
	static Button ButtonOf(string name) { return Object.FindObjectsOfType<Button>().First(b => b.name == name); }

	[Fact]
	public void SplashGoesToMainMenuAfterFiveSeconds()
	{
		Start("Splash");
		// Still on Splash at 4.5 s and on MainMenu by 8.5 s, which brackets the five-second hold.
		Do("wait 4.5");
		Assert.Equal("Splash", Scene);
		Do("wait 4");
		Assert.Equal("MainMenu", Scene);
	}

	[Fact]
	public void MenusSwitchBetweenMouseAndGamepadAndGoBackOnEscape()
	{
		Start("MainMenu");
		// Any pad press switches the menus to joystick input, and the next mouse move switches
		// them back.
		Do("click NewGame1", "wait 0.5", "pad 1 attach", "pad 1 DPadDown down", "wait 0.1");
		Assert.Equal(InputType.Joystick, State.MenuInputType);
		Do("mouse 300 200");
		Assert.Equal(InputType.KeyboardMouse, State.MenuInputType);
		Do("tap Escape", "wait 0.5");
		Assert.Equal("MainMenu", Scene);
		// Escape is held for a full second but goes back only one screen, from the input-scheme
		// screen to difficulty.
		Do("click NewGame2", "wait 0.5", "click Normal", "wait 0.5", "key Escape down", "wait 1", "key Escape up");
		Assert.Equal("MainMenu-Difficulty", Scene);	// a held Escape goes back one screen
	}

	[Fact]
	public void NewGameForTwoGoesToDifficultyInAdventureWithTwoSlots()
	{
		Start("MainMenu");
		Do("click NewGame2", "wait 0.5");
		Assert.Equal("MainMenu-Difficulty", Scene);
		Assert.Equal(StateManager.GameModeEnum.Adventure, State.GameMode);
		Assert.False(State.IsSinglePlayer);
		// Going back and choosing one player brings one slot and the game-mode screen, because the
		// two-player choice skips that screen.
		Do("click Back", "wait 0.5", "click NewGame1", "wait 0.5");
		Assert.Equal("MainMenu-GameMode", Scene);
		Assert.Single(State.GetPlayerAttributes());
	}

	[Fact]	// the menu blocks its buttons as the transition starts
	public void ASecondClickDuringATransitionIsIgnored()
	{
		Start("MainMenu");
		// Both clicks land in the same frame. The second is dropped, so the run stays
		// single-player on the game-mode screen.
		Do("click NewGame1", "click NewGame2", "wait 0.5");
		Assert.Equal("MainMenu-GameMode", Scene);
		Assert.True(State.IsSinglePlayer);
	}

	[Fact]
	public void GameModeHoverDescribesAndChallengeSetsHardcoreArmy()
	{
		Start("MainMenu");
		Do("click NewGame1", "wait 0.5", "hover Competition");
		Assert.Contains("no continues", TextOf("GameModeDescText"));
		// Challenge skips the difficulty and character screens by fixing them to HardcoreBadass
		// and Army.
		Do("click Challenge", "wait 0.5");
		Assert.Equal("MainMenu-SinglePlayer-InputScheme", Scene);
		Assert.Equal(StateManager.Difficulty.HardcoreBadass, State.DifficultyLevel);
		Assert.Equal(Badass.Army, State.GetPlayerAttributes(1).badass);
	}

	[Fact]
	public void TwoPlayerGameModeDisablesCompetitionAndChallenge()
	{
		Start("MainMenu");
		Do("click NewGame2", "wait 0.5", "click Back", "wait 0.5");
		// Loading the game-mode screen with two slots leaves Competition not interactable, and a
		// Challenge click does not leave the screen.
		Do("load MainMenu-GameMode", "wait 0.2", "click Challenge");
		Assert.Equal("MainMenu-GameMode", Scene);
		Assert.False(ButtonOf("Competition").interactable);
	}

	[Fact]
	public void SinglePlayerNewGameReachesTheFirstLevelThroughEveryMenu()
	{
		Start("MainMenu");
		Do("click NewGame1", "wait 0.5", "click Adventure", "wait 0.5", "hover Hard");
		Assert.Contains("1 life", TextOf("DifficultyModeDescText"));
		Do("click Hard", "wait 0.5", "click Brother", "wait 0.5", "click KeyboardMouse", "wait 0.5");
		Assert.Equal("MainMenu-LevelSelect", Scene);
		PlayerAttributes p = State.GetPlayerAttributes(1);
		// Choosing Brother gives player 1 the colour red.
		Assert.Equal(Color.red, p.color);
		Assert.Equal(InputType.KeyboardMouse, p.input.inputType);
		Do("click DefaultButton", "wait 0.5");
		// Clicking DefaultButton leaves the level select open.
		Assert.Equal("MainMenu-LevelSelect", Scene);
		Assert.Equal("CITY", ButtonOf("CityButton").GetComponentInChildren<Text>().text);
		Do("click CityButton", "wait 0.5");
		Assert.Equal("City", State.FirstLevelName);
		Assert.Contains("scene: City", Log.ToString());
	}

	[Fact]
	public void HeldBoostKeysOnALevelClickMarkTheRunAsCheated()
	{
		Start("MainMenu");
		Do("click NewGame1", "wait 0.5", "click Adventure", "wait 0.5", "click Normal", "wait 0.5", "click Army", "wait 0.5");
		// Left Control and Right Alt held while a level is clicked mark the session as cheated and
		// set the coins to 99.
		Do("click KeyboardMouse", "wait 0.5", "key LeftControl down", "key RightAlt down", "click CityButton", "wait 0.5");
		PlayerAttributes p = State.GetPlayerAttributes(1);
		Assert.True(p.sessionStats.cheated);
		Assert.Equal(99, p.coins);
	}

	[Fact]
	public void CompetitionStartsWithTheIntro()
	{
		Start("MainMenu");
		Do("click NewGame1", "wait 0.5", "click Competition", "wait 0.5", "click Normal", "wait 0.5", "click Army", "wait 0.5");
		// The pad is attached before Gamepad is clicked, and player 1's input is then recorded as
		// Joystick.
		Do("pad 1 attach", "click Gamepad", "wait 0.5");
		Assert.Equal("Intro", State.FirstLevelName);
		Assert.Contains("scene: Intro", Log.ToString());
		Assert.Equal(InputType.Joystick, State.GetPlayerAttributes(1).input.inputType);
	}

	[Fact]
	public void TwoGamepadsJoinPickDistinctCharactersAndStart()
	{
		Start("MainMenu");
		Do("click NewGame2", "wait 0.5", "click Normal", "wait 0.5", "pad 1 attach", "pad 2 attach");
		// Action1 joins each pad. Pad 2 then steps left onto Army, and the next assertion pins
		// that choice.
		Do("pad 1 Action1 down", "pad 1 Action1 up", "pad 2 Action1 down", "pad 2 Action1 up");
		Do("pad 2 DPadLeft down", "pad 2 DPadLeft up");
		Assert.Equal(Badass.Army, State.GetPlayerAttributes(2).badass);
		// Start from pad 1 does not leave the join screen while both players have the same
		// character, and PressStartText is gone.
		Do("pad 1 Command down", "pad 1 Command up", "wait 0.5");
		Assert.Equal("MainMenu-Multiplayer-InputAssignment", Scene);
		Assert.False(GameObject.Find("PressStartText"));
		// Pad 2 steps right to another character, start now leads to level select, and slot 2 is
		// bound to the second gamepad.
		Do("pad 2 DPadRight down", "pad 2 DPadRight up", "pad 1 Command down", "pad 1 Command up", "wait 0.5");
		Assert.Equal("MainMenu-LevelSelect", Scene);
		Assert.Equal("Gamepad 2", State.GetPlayerAttributes(2).input.inputDevice.Name);

		State.SetGameMode(StateManager.GameModeEnum.Deathmatch);	// three slots: the third may not share either's character
		Do("load MainMenu-Multiplayer-InputAssignment", "wait 0.5", "pad 3 attach");
		for (int i = 1; i <= 3; i++) Do("pad " + i + " Action1 down", "pad " + i + " Action1 up");
		// In Deathmatch the third pad on Army blocks start, and moving it off Army lets the game
		// go on to the Deathmatch level select.
		Do("pad 3 DPadLeft down", "pad 3 DPadLeft up", "pad 1 Command down", "pad 1 Command up", "wait 0.5");
		Assert.Equal("MainMenu-Multiplayer-InputAssignment", Scene);
		Do("pad 3 DPadRight down", "pad 3 DPadRight up", "pad 1 Command down", "pad 1 Command up", "wait 0.5");
		Assert.Equal("MainMenu-LevelSelect-DeathMatch", Scene);
	}

	[Fact]
	public void ChallengeRowsShowTheSavedBestTimeAndStartTheirOwnChallenge()
	{
		Start("MainMenu");
		SaveGameManager.Load();
		// The best time is written through the save manager before the challenge screen opens, so
		// the rows read it back from the save.
		SaveGame.data.challengeParTimes["Challenge02"] = 12;
		SaveGameManager.Save();
		Do("click NewGame1", "wait 0.5", "click Challenge", "wait 0.5", "click KeyboardMouse", "wait 0.5");
		Text[] best = Object.FindObjectsOfType<Text>().Where(t => t.name == "YourTimeText").ToArray();
		// Only the Challenge02 row shows a time, "12"; rows with no saved time show "---".
		Assert.Equal(new[] { "---", "12", "---", "---" }, best.Select(t => t.text));
		Do("click Challenge 2", "wait 0.5");
		Assert.Contains("scene: Challenge02", Log.ToString());
	}

	[Fact]
	public void DeathMatchLevelSelectSetsTheFirstLevel()
	{
		Start("MainMenu-LevelSelect-DeathMatch");
		Do("click Cave-DeathMatchButton", "wait 0.5");
		Assert.Equal("Cave-DeathMatch", State.FirstLevelName);
		Assert.Contains("scene: Cave-DeathMatch", Log.ToString());
	}

	[Fact]
	public void LifetimeStatsShowSteamStatsAndReset()
	{
		Start("MainMenu");
		Steamworks.SteamUserStats.SetStat("ShotsFired", 40);
		Steamworks.SteamUserStats.SetStat("EnemiesHit", 37);
		Steamworks.SteamUserStats.SetStat("Deaths", 5);
		Do("click Stats", "wait 0.5");
		// 37 hits from 40 shots is 92.5%, shown as 92% with the counts.
		Assert.Equal("92%(37/40)", TextOf("AccuracyText"));
		Assert.Equal("5", TextOf("DeathsText"));
		Do("click Reset");
		Assert.Equal("N/A", TextOf("AccuracyText"));
	}

	[Fact]
	public void SlotsFollowTheMode()
	{
		Start("MainMenu");
		State.SetGameMode(StateManager.GameModeEnum.Deathmatch);
		State.ResetPlayerAttributes();
		// Deathmatch gives three slots and Tutorial one after a reset.
		Assert.Equal(3, State.GetPlayerAttributes().Length);
		State.SetGameMode(StateManager.GameModeEnum.Tutorial);
		State.ResetPlayerAttributes();
		Assert.Single(State.GetPlayerAttributes());
	}
}
