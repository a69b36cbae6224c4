/*
 * Level select: after loading the save it enables the buttons for unlocked levels, labels open
 * buttons with the level name and shows a lock sprite on the rest. Picking a level records it as
 * the first level and transitions to it, first applying a hidden boost to every player when a key
 * combination is held.
 */
using UnityEngine;
using UnityEngine.UI;
using TordeVo;
using InControl;

public class LevelSelectMenu : MenuBase
{
    public Button[] levelButtons = null;
    public Sprite lockedImage;
    public Text actIntroText;

    private void Start ()
    {
        base.Start();

        // SaveGame.data.unlockedLevels is read right after this load.
        SaveGameManager.Load();

        // Activate any unlocked buttons
        foreach (string level in SaveGame.data.unlockedLevels)
        {
            foreach (Button lb in levelButtons)
            {
                // Buttons are matched by GameObject name: an unlocked level Level1 enables the
                // button named Level1Button; a level with no matching button is ignored.
                if (lb.gameObject.name == level + "Button")
                {
                    lb.interactable = true;
                }
            }
        }

        // Set the level labels
        foreach (Button b in levelButtons)
        {
            // The level key is the button name with Button removed, so Level1Button gives Level1;
            // a button gets its label only if interactable, which covers those enabled above and
            // any already interactable in the scene.
            LevelInfo info = LevelInfoManager.GetLevelInfo(b.gameObject.name.Replace("Button", string.Empty));
            if (b.interactable)
            {
                b.GetComponentInChildren<Text>().text = info.name.ToUpper();
            }
            else
            {
                b.GetComponentInChildren<Text>().text = string.Empty;
                Image image = b.GetComponent<Image>();
                image.sprite = lockedImage;
            }
        }
    }

    private void Update()
    {
        base.Update();
        if (IsBackWasPressed())
        {
            OnClick_Back();
        }
    }
	
    public void OnClick_Level(string levelName)
    {
        // Hidden boost shortcut
        if ((InputManager.ActiveDevice.LeftBumper.IsPressed && InputManager.ActiveDevice.RightBumper.IsPressed && InputManager.ActiveDevice.LeftTrigger.IsPressed && InputManager.ActiveDevice.RightTrigger.IsPressed)
            || Input.GetKey(KeyCode.LeftControl) && Input.GetKey(KeyCode.RightAlt))
        {
            // Reached when all four gamepad shoulder buttons are held, or Left Ctrl with Right
            // Alt; since && binds tighter than ||, either full combination is enough. The index
            // starts at 1 because SetPlayerAttributes takes a 1-based player number.
            int playerIndex = 1;
            foreach (var attrs in StateManager.Instance.GetPlayerAttributes())
            {
                attrs.lives = 9;
                attrs.coins = 99;
                attrs.shields = 9f;
                attrs.whiskey = 9;
                attrs.weaponShield = true;
                attrs.currWeapon = new SpreadGun();
                // Every boosted player's session is flagged as cheated.
                attrs.sessionStats.cheated = true;

                StateManager.Instance.SetPlayerAttributes(playerIndex, attrs);
                playerIndex++;
            }
        }

        StateManager.Instance.SetFirstLevel(levelName);
        TransitionToLevel(levelName);
    }

    public void OnClick_Back()
    {
        if (StateManager.Instance.IsSinglePlayer)
        {
            TransitionToLevel("MainMenu-SinglePlayer-InputScheme");
        }
        else
        {
            TransitionToLevel("MainMenu-Multiplayer-InputAssignment");
        }
    }
}
