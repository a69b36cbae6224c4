// The host's stand-in for the Unity scene files: for each scene name, the objects with the game's real components,
// the public fields a scene would set, and buttons wired to their handlers. Art and sound are blank placeholders.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>
	/// Menu scenes by name. Any name not found here goes on to Interludes and then to Levels in
	/// Build.
	/// </summary>
	static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>
	{
		{ "Splash", Splash },
		{ "MainMenu", MainMenu },
		{ "MainMenu-GameMode", GameMode },
		{ "MainMenu-Difficulty", Difficulty },
		{ "MainMenu-SinglePlayer-PlayerSelect", PlayerSelect },
		{ "MainMenu-SinglePlayer-InputScheme", InputScheme },
		{ "MainMenu-Multiplayer-InputAssignment", InputAssignment },
		{ "MainMenu-LevelSelect", LevelSelect },
		{ "MainMenu-LevelSelect-DeathMatch", DeathMatchLevelSelect },
		{ "MainMenu-ChallengeSelect", ChallengeSelect },
		{ "MainMenu-Stats", LifetimeStats },
	};

	public static void Build(string name)
	{
		// The lookup order is this table, then Interludes.TryBuild, then Levels.TryBuild. A name
		// that none of them knows is only reported.
		if (builders.TryGetValue(name, out Action build)) build();
		else if (!Interludes.TryBuild(name) && !Levels.TryBuild(name)) Console.WriteLine("? no scene named " + name);
	}

	internal static GameObject Go(string name, Transform parent = null, float x = 0f, float y = 0f)
	{
		var go = new GameObject(name);
		// Parenting with false keeps the local values. The position set next is therefore relative
		// to the parent, and z is always 0.
		if (parent != null) go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(x, y, 0f);
		return go;
	}

	internal static Text Label(string name, Transform parent, string text = "")
	{
		Text t = Go(name, parent).AddComponent<Text>();
		t.text = text;
		return t;
	}

	internal static GameObject Prefab(GameObject go) { Engine.MakePrefab(go); return go; }
	/// <summary>
	/// Clips last one unit of length unless a length is given.
	/// </summary>
	internal static AudioClip Clip(string name, float length = 1f) { return new AudioClip { name = name, length = length }; }

	// A trigger box: a zone that watches for players, items and exits.
	internal static GameObject Zone(string name, float x, float y, float w, float h)
	{
		// Zones are always made at the scene root, at x and y.
		GameObject go = Go(name, null, x, y);
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(w, h);
		box.isTrigger = true;
		return go;
	}

	// A plain particle effect, kept as a prefab.
	internal static GameObject Effect(string name)
	{
		GameObject go = Go(name);
		go.AddComponent<ParticleSystem>();
		return Prefab(go);
	}

	// A UI button named after its handler, with an image and a label child.
	internal static Button Btn(string name, Transform parent, Action click, Action enter = null)
	{
		GameObject go = Go(name, parent);
		go.AddComponent<Image>();
		Button b = go.AddComponent<Button>();
		// The click handler is always added. A hover handler is added only when one is given,
		// since the Back buttons and some others have no description to show.
		b.onClick.Add(click);
		if (enter != null) b.onPointerEnter.Add(enter);
		// The label is named "Text" and shows the button's name. ChallengeSelect finds this child
		// through GetComponentInChildren<Text>.
		Label("Text", go.transform, name);
		return b;
	}

	// What every scene has: the main camera, an event system, and the Global object.
	internal static Global Basics(bool isMenu)
	{
		GameObject cam = Go("Main Camera", null, 0f, 0f);
		// Tagged the way Unity marks the camera that Camera.main returns, and placed at z = -10,
		// behind the z = 0 plane where everything else sits.
		cam.tag = "MainCamera";
		cam.transform.localPosition = new Vector3(0f, 0f, -10f);
		cam.AddComponent<Camera>();
		Go("EventSystem").AddComponent<EventSystem>();
		Global global = Go("Global").AddComponent<Global>();
		global.isMenu = isMenu;
		global.mixer = new AudioMixer { name = "Mixer" };
		global.mixerSnapshot = new AudioMixerSnapshot { name = "Snapshot" };
		// An empty array rather than null, so code that loops over the players finds none.
		global.players = new Player[0];
		return global;
	}

	// A menu screen: the canvas with its group, the sliding panel, and the menu component.
	static T Menu<T>() where T : MenuBase
	{
		// Every menu has the camera, event system and Global first. The menu component and its
		// canvas group sit on the canvas. Buttons and labels go under the panel child, which Panel
		// returns.
		Basics(true);
		GameObject canvas = Go("Canvas");
		canvas.AddComponent<Canvas>();
		GameObject panel = Go("Panel", canvas.transform);
		T menu = canvas.AddComponent<T>();
		menu.mainCanvasGroup = canvas.AddComponent<CanvasGroup>();
		menu.mainPanel = panel;
		return menu;
	}
	static Transform Panel(MenuBase menu) { return menu.mainPanel.transform; }

	static void Splash()
	{
		Basics(true);
		GameObject canvas = Go("SplashCanvas");
		Canvas c = canvas.AddComponent<Canvas>();
		// The canvas starts inactive. Splash only receives a reference to it.
		canvas.SetActive(false);
		Splash splash = Go("Splash").AddComponent<Splash>();
		splash.nextScene = "MainMenu";
		splash.canvas = c;
	}

	static void MainMenu()
	{
		MainMenu m = Menu<MainMenu>();
		// MainMenu's own canvasGroup field points at the same group as mainCanvasGroup.
		m.canvasGroup = m.mainCanvasGroup;
		Transform p = Panel(m);
		Btn("NewGame1", p, m.OnClick_NewGame1);
		Btn("NewGame2", p, m.OnClick_NewGame2);
		Btn("Tutorial", p, m.OnClick_Tutorial);
		Btn("Credits", p, m.OnClick_Credits);
		Btn("Stats", p, m.OnClick_Stats);
		m.exitButton = Btn("Exit", p, m.OnClick_Exit);
		// The Exit button is built but inactive. Until something activates it, "click Exit" has no
		// active button to find.
		m.exitButton.gameObject.SetActive(false);
	}

	static void GameMode()
	{
		GameModeMenu m = Menu<GameModeMenu>();
		Transform p = Panel(m);
		m.gameModeDescText = Label("GameModeDescText", p);
		Btn("Adventure", p, m.OnClick_Adventure, m.OnPointerEnter_Adventure);
		// Only the Competition and Challenge buttons are stored on the menu; Adventure and Back
		// are reachable only through their handlers.
		m.competitionModeButton = Btn("Competition", p, m.OnClick_Competition, m.OnPointerEnter_Competition);
		m.challengeModebutton = Btn("Challenge", p, m.OnClick_Challenge, m.OnPointerEnter_Challenge);
		Btn("Back", p, m.OnClick_Back);
	}

	static void Difficulty()
	{
		DifficultyMenu m = Menu<DifficultyMenu>();
		Transform p = Panel(m);
		m.difficultyModeDescText = Label("DifficultyModeDescText", p);
		Btn("Easy", p, m.OnClick_Easy, m.OnPointerEnter_Easy);
		Btn("Normal", p, m.OnClick_Normal, m.OnPointerEnter_Normal);
		Btn("Hard", p, m.OnClick_Hard, m.OnPointerEnter_Hard);
		Btn("HardcoreBadass", p, m.OnClick_HardcoreBadass, m.OnPointerEnter_HardcoreBadass);
		Btn("Back", p, m.OnClick_Back);
	}

	static void PlayerSelect()
	{
		SinglePlayerSelectMenu m = Menu<SinglePlayerSelectMenu>();
		Transform p = Panel(m);
		m.badassDescText = Label("BadassDescText", p);
		GameObject preview = Go("PlayerPreview", p);
		m.playerAnimator = preview.AddComponent<Animator>();
		m.playerArmRenderer = Go("Arm", preview.transform).AddComponent<SpriteRenderer>();
		m.playerHeadRenderer = Go("Head", preview.transform).AddComponent<SpriteRenderer>();
		Btn("Army", p, m.OnClick_Army, m.OnPointerEnter_Army);
		Btn("Country", p, m.OnClick_Country, m.OnPointerEnter_Country);
		Btn("Brother", p, m.OnClick_Brother, m.OnPointerEnter_Brother);
		Btn("Biker", p, m.OnClick_Biker, m.OnPointerEnter_Biker);
		Btn("Back", p, m.OnClick_Back);
	}

	static void InputScheme()
	{
		InputSchemeMenu m = Menu<InputSchemeMenu>();
		Transform p = Panel(m);
		m.inputSchemeDescText = Label("InputSchemeDescText", p);
		Btn("Gamepad", p, m.OnClick_Gamepad, m.OnPointerEnter_Gamepad);
		Btn("KeyboardMouse", p, m.OnClick_KeyboardMouse, m.OnPointerEnter_KeyboardMouse);
		Btn("Back", p, m.OnClick_Back);
	}

	static void InputAssignment()
	{
		MultiplayerInputAssignmentMenu m = Menu<MultiplayerInputAssignmentMenu>();
		Transform p = Panel(m);
		// The arrays below run in parallel, three long: index i belongs to player i + 1. The
		// preset choices give player 1 Army, player 2 Biker and player 3 Brother.
		const int slots = 3;
		m.joinText = "PRESS A TO JOIN";
		m.playerLabelText = new Text[slots];
		m.playerGamepadIconImage = new Image[slots];
		m.playerGamepadNumberText = new Text[slots];
		m.playerBadassImage = new Image[slots];
		m.playerBadassSelection = new[] { Badass.Army, Badass.Biker, Badass.Brother };
		for (int i = 0; i < slots; i++)
		{
			m.playerLabelText[i] = Label("PlayerLabel" + (i + 1), p, "PLAYER " + (i + 1));
			m.playerGamepadIconImage[i] = Go("GamepadIcon" + (i + 1), p).AddComponent<Image>();
			// Each gamepad-number text starts out showing the join prompt.
			m.playerGamepadNumberText[i] = Label("GamepadNumber" + (i + 1), p, m.joinText);
			m.playerGamepadNumberText[i].gameObject.AddComponent<Animator>();
			m.playerBadassImage[i] = Go("BadassImage" + (i + 1), p).AddComponent<Image>();
		}
		m.pressStartText = Label("PressStartText", p, "PRESS START").gameObject;
		m.pressStartText.AddComponent<Animator>();
		// The Start button is a child of this inactive prompt, so it stays hidden until the prompt
		// is activated.
		m.pressStartText.SetActive(false);
		Btn("Start", m.pressStartText.transform, m.OnClick_Start);	// shown with the prompt, once every slot is ready
		Btn("Back", p, m.OnClick_Back);
	}

	/// <summary>
	/// Button order and names for the level menu: each becomes "&lt;level&gt;Button", so "City"
	/// gives "CityButton", and levelButtons keeps this order.
	/// </summary>
	internal static readonly string[] LevelButtons = { "City", "Default", "Uphill", "CaveSecret", "Mountain", "Ascension", "Desert", "DesertSecret", "AlienShip", "AlienShipBoss", "Space", "SuperSecret" };

	static void LevelSelect()
	{
		LevelSelectMenu m = Menu<LevelSelectMenu>();
		Transform p = Panel(m);
		m.actIntroText = Label("ActIntroText", p);
		m.lockedImage = new Sprite { name = "locked" };
		var buttons = new List<Button>();
		foreach (string level in LevelButtons)
		{
			string name = level;
			// Each button passes its own level to the handler: "CityButton" calls
			// OnClick_Level("City").
			Button b = Btn(level + "Button", p, () => m.OnClick_Level(name));
			// Every level button starts non-interactable. A click reports "not interactable" until
			// something sets interactable again.
			b.interactable = false;
			buttons.Add(b);
		}
		m.levelButtons = buttons.ToArray();
		Btn("Back", p, m.OnClick_Back);
	}

	static void DeathMatchLevelSelect()
	{
		DeathMatchLevelSelectMenu m = Menu<DeathMatchLevelSelectMenu>();
		Transform p = Panel(m);
		Btn("Cave-DeathMatchButton", p, () => m.OnClick_Level("Cave-DeathMatch"));
		Btn("Back", p, m.OnClick_Back);
	}

	static void ChallengeSelect()
	{
		ChallengeSelectMenu m = Menu<ChallengeSelectMenu>();
		Transform p = Panel(m);
		m.challengesSceneNames = new[] { "Challenge01", "Challenge02", "Challenge03", "Challenge05" };
		// Only one row is built, as challengeRowArchetype. Its button calls the row's OnClick, and
		// its label is the "Text" child that Btn made.
		GameObject row = Go("ChallengeRow", p);
		ChallengeUIRow r = row.AddComponent<ChallengeUIRow>();
		r.menu = m;
		r.levelButton = Btn("Challenge", row.transform, r.OnClick);
		r.levelButtonText = r.levelButton.GetComponentInChildren<Text>();
		r.parTimeText = Label("ParTimeText", row.transform);
		r.yourTimeText = Label("YourTimeText", row.transform);
		m.challengeRowArchetype = r;
		Btn("Back", p, m.OnClick_Back);
	}

	static void LifetimeStats()
	{
		LifetimeStatsMenu m = Menu<LifetimeStatsMenu>();
		Transform p = Panel(m);
		m.accuracyText = Label("AccuracyText", p);
		m.whiskeysUsedText = Label("WhiskeysUsedText", p);
		m.deathsText = Label("DeathsText", p);
		m.shieldTimeUsedText = Label("ShieldTimeUsedText", p);
		Btn("Reset", p, m.OnClick_Reset);
		Btn("Back", p, m.OnClick_Back);
	}
}
