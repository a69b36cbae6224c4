/*
 * Lets several players join with gamepads, each pick a character, and leave again before going on
 * to level select. Every frame Update walks the attached devices, matches each one to the player
 * slot that holds it in StateManager, and acts on its buttons: Action1 on a free device claims the
 * first inactive slot, Action2 on a held device frees its slot, and Left or Right cycles that
 * slot's character. Each change is written back through SetPlayerAttributes and followed by
 * OnChange, which shows or hides the start prompt and dims or restores the portraits. Update calls
 * OnClick_Start only once every slot holds a device and a distinct character.
 */
using UnityEngine;
using UnityEngine.UI;
using InControl;

public class MultiplayerInputAssignmentMenu : MenuBase
{
	/// <summary>
	/// Written into a slot's gamepad label when its device leaves the slot.
	/// </summary>
	public string joinText;
	/// <summary>
	/// These UI arrays are indexed by player slot; Start and Update assume each has at least as
	/// many entries as StateManager has player slots.
	/// </summary>
	public Text[] playerLabelText;
	public Image[] playerGamepadIconImage;
	public Text[] playerGamepadNumberText;

	/// <summary>
	/// Per-slot character choice that is not reset when a player leaves, so a rejoining player gets
	/// the last choice back and UniqueBadasses still compares it.
	/// </summary>
	public Badass[] playerBadassSelection;
	public Image[] playerBadassImage;

    /// <summary>
    /// Set by OnClick_Start so Update ignores all input, base.Update included, while the scene
    /// change runs.
    /// </summary>
    bool transitioning = false;

    public GameObject pressStartText;

    /// <summary>
    /// Cycles backwards, wrapping from Army to Country; any other value steps the enum down by one,
    /// so the cycle covers the values from Army to Country in declaration order.
    /// </summary>
    void DecrementBadass(int playerIndex)
    {
        if (playerBadassSelection[playerIndex] == Badass.Army)
        {
            playerBadassSelection[playerIndex] = Badass.Country;
        }
        else
        {
            playerBadassSelection[playerIndex]--;
        }
    }

    /// <summary>
    /// Forward counterpart of DecrementBadass: Country wraps to Army.
    /// </summary>
    void IncrementBadass(int playerIndex)
    {
        if (playerBadassSelection[playerIndex] == Badass.Country)
        {
            playerBadassSelection[playerIndex] = Badass.Army;
        }
        else
        {
            playerBadassSelection[playerIndex]++;
        }
    }

    /// <summary>
    /// Every pair of the game's slots is compared, so no two players share a character.
    /// </summary>
    bool UniqueBadasses()
    {
        int slots = StateManager.Instance.GetPlayerAttributes().Length;
        for (int i = 0; i < slots; i++)
        {
            for (int j = i + 1; j < slots; j++)
            {
                // Empty slots are compared too, since the selection array keeps a value for every
                // slot.
                if (playerBadassSelection[i] == playerBadassSelection[j])
                {
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// A slot counts only if it holds both a device and a character; a device with an Unassigned
    /// character is not counted.
    /// </summary>
    int AssignedPlayers()
    {
        PlayerAttributes[] playerAttr = StateManager.Instance.GetPlayerAttributes();

        int count = 0;
        for (int i = 0; i < playerAttr.Length; i++)
        {
            if (playerAttr[i].input.inputDevice != null && playerAttr[i].badass != Badass.Unassigned)
            {
                count++;
            }
        }
        return count;
    }

    void Start()
	{
        base.Start();

        // Clears slots left from an earlier visit, so every slot starts unjoined before the labels
        // are shown.
        StateManager.Instance.ResetPlayerAttributes();

		PlayerAttributes[] playerAttr = StateManager.Instance.GetPlayerAttributes();
		for (int i = 0; i < playerAttr.Length; i++)
		{
			playerLabelText[i].enabled = true;
			playerGamepadNumberText[i].enabled = true;
            // Every slot starts in the PressStart animation, the same one it returns to when its
            // player leaves.
            playerGamepadNumberText[i].GetComponent<Animator>().Play("PressStart");
        }
	}

    void OnChange(PlayerAttributes[] attr)
    {
        // The activeSelf check keeps the prompt's animation from restarting on each change while
        // the roster stays ready.
        if (AssignedPlayers() == attr.Length && UniqueBadasses() && !pressStartText.activeSelf)
        {
            pressStartText.SetActive(true);
            pressStartText.GetComponent<Animator>().Play("PressStart");
        }
        else if (AssignedPlayers() < attr.Length || !UniqueBadasses())
        {
            // The prompt hides as soon as a slot empties or two slots share a character.
            if (pressStartText.activeSelf)
            {
                pressStartText.SetActive(false);
            }
        }

        // Portraits drop to 25% opacity only when everyone has joined but characters clash; two
        // players both on Army dims every portrait, not only theirs.
        if (AssignedPlayers() == attr.Length && !UniqueBadasses())
        {
            foreach (Image img in playerBadassImage)
            {
                img.color = new Color(1, 1, 1, 0.25f);
            }
        }
        else
        {
            foreach (Image img in playerBadassImage)
            {
                img.color = new Color(1, 1, 1, 1);
            }
        }
    }

    void Update()
	{
        if (transitioning)
        {
            return;
        }

        base.Update();

        // Back leaves the menu only while no slot is filled.
        if (AssignedPlayers() == 0 && IsBackWasPressed())
        {
            OnClick_Back();
        }

        PlayerAttributes[] playerAttr = StateManager.Instance.GetPlayerAttributes();

        foreach (InputDevice device in InputManager.Devices)
        {
            // Skips detached, unknown or unsupported devices.
            if (!device.IsAttached || !device.IsKnown || !device.IsSupportedOnThisPlatform)
                continue;

            bool assigned = false;
            int idx = 0;
            // Finds the slot holding this device; if several did, the last match would be used.
            for (int i = 0; i < playerAttr.Length; i++)
            {
                if (playerAttr[i].input.inputDevice != null && playerAttr[i].input.inputDevice.Equals(device))
                {
                    assigned = true;
                    idx = i;
                }
            }

            if (assigned)
            {
                // this device is assigned to a player.
                if (device.Action2.WasPressed)
                {
                    // unassign
					if (Debug.isDebugBuild)
                        Debug.Log("Action2 pressed on assigned input: " + idx);
                    playerAttr[idx].active = false;
                    playerAttr[idx].input.inputType = InputType.Unassigned;
                    playerAttr[idx].input.inputDevice = null;
                    playerAttr[idx].badass = Badass.Unassigned;

                    // StateManager numbers players from 1, so slot idx is written as player idx +
                    // 1.
                    StateManager.Instance.SetPlayerAttributes(idx + 1, playerAttr[idx]);

                    playerGamepadNumberText[idx].text = joinText;
					playerGamepadNumberText[idx].GetComponent<Animator>().Play("PressStart");

                    OnChange(playerAttr);
                }
                else if (device.Direction.Left.WasPressed || device.Direction.Right.WasPressed)
                {
                    // If Left and Right both register in the same frame, Left wins.
                    if (device.Direction.Left.WasPressed)
                    {
                        DecrementBadass(idx);
                        playerAttr[idx].badass = playerBadassSelection[idx];

                        StateManager.Instance.SetPlayerAttributes(idx + 1, playerAttr[idx]);
                    }
                    else if (device.Direction.Right.WasPressed)
                    {
                        IncrementBadass(idx);
                        playerAttr[idx].badass = playerBadassSelection[idx];

                        StateManager.Instance.SetPlayerAttributes(idx + 1, playerAttr[idx]);
                    }

                    if (Debug.isDebugBuild)
                        Debug.Log(string.Format("Set player {0} badass to {1}", idx, playerAttr[idx].badass.ToString()));

                    // The portrait is loaded by the enum's name, e.g. Army loads
                    // Sprites/Intro/Army-closeup.
                    playerBadassImage[idx].sprite = (Sprite)Resources.Load("Sprites/Intro/" + playerBadassSelection[idx].ToString()
                        + "-closeup", typeof(Sprite));

                    OnChange(playerAttr);
                }
            }
            else
            {
                // A free device claims the lowest-numbered inactive slot and stops, so one press
                // fills one slot.
                for (int i = 0; i < playerAttr.Length; i++)
                {
                    if (!playerAttr[i].active && device.Action1.WasPressed)
                    {
                        // assign
						if (Debug.isDebugBuild)
                            Debug.Log("Action1 pressed on unassigned input: " + i);
                        // The slot starts from fresh attributes for player i + 1 before it is
                        // marked active with this device and its remembered character.
                        playerAttr[i] = StateManager.Instance.InitializePlayerAttributes(i + 1);
                        playerAttr[i].active = true;
                        playerAttr[i].input.inputType = InputType.Joystick;
                        playerAttr[i].input.inputDevice = device;
                        playerAttr[i].badass = playerBadassSelection[i];

                        StateManager.Instance.SetPlayerAttributes(i + 1, playerAttr[i]);

                        // The slot label switches from the join prompt to the device's name.
                        playerGamepadNumberText[i].text = device.Name;
						playerGamepadNumberText[i].GetComponent<Animator>().Play("Init");
                        
                        OnChange(playerAttr);
                        break;
                    }
                }
            }
        }

        // Starting needs a full roster of distinct characters plus a Command press on
        // InputManager's active device, not on any particular player's device.
        if (AssignedPlayers() == playerAttr.Length && UniqueBadasses() && InputManager.ActiveDevice.Command.WasPressed)
        {
            OnClick_Start();
        }
	}

    public void OnClick_Start()
    {
        // Set before the transition so Update stops reading input at once.
        transitioning = true;

        if (StateManager.Instance.GameMode == StateManager.GameModeEnum.Deathmatch)
        {
            TransitionToLevel("MainMenu-LevelSelect-DeathMatch");
        }
        else
        {
            TransitionToLevel("MainMenu-LevelSelect");
        }
    }

    public void OnClick_Back()
    {
        if (StateManager.Instance.GameMode == StateManager.GameModeEnum.Deathmatch)
        {
            TransitionToLevel("MainMenu-PlayerCount");
        }
        else
        {
            TransitionToLevel("MainMenu-Difficulty");
        }
        
    }
}
