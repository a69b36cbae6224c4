/*
 * Single-player character picker: hovering a character shows its description and swaps the
 * preview's animator controller and arm and head sprites, and clicking one stores it as player 1's
 * character in StateManager and moves on to the input scheme scene. Back returns to the main menu
 * in Tutorial mode and to the difficulty scene otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using InControl;

public class SinglePlayerSelectMenu : MenuBase
{
    public Text badassDescText;
    public Animator playerAnimator;
    public SpriteRenderer playerArmRenderer;
    public SpriteRenderer playerHeadRenderer;

    void Start()
    {
        base.Start();

        // Sets up player 1 so the click handlers have attributes to read from slot 0.
        StateManager.Instance.InitializePlayerAttributes(1);
    }

    void Update()
    {
        base.Update();

        // Checked after base.Update each frame, so a back press leaves from any point in the
        // picker.
        if (IsBackWasPressed())
        {
            OnClick_Back();
        }
    }

    void NextMenu()
    {
        TransitionToLevel("MainMenu-SinglePlayer-InputScheme");
    }

    /// <summary>
    /// Paths are built from the lowercase key, e.g. army loads Animations/army/armyController,
    /// Sprites/army-badass-arm and Sprites/army-head; the walk animation restarts on each swap.
    /// </summary>
    void UpdatePlayerSprite(string badass)
    {
        playerAnimator.runtimeAnimatorController = (RuntimeAnimatorController)Resources.Load("Animations/"
            + badass + "/" + badass + "Controller", typeof(RuntimeAnimatorController));
        playerAnimator.Play("Walk");
        playerArmRenderer.sprite = (Sprite)Resources.Load("Sprites/" + badass + "-badass-arm", typeof(Sprite));
        playerHeadRenderer.sprite = (Sprite)Resources.Load("Sprites/" + badass + "-head", typeof(Sprite));
    }

    public void OnPointerEnter_Army()
    {
        badassDescText.text = "Received a dishonourable discharge from\nthe army for breach of protocol\n(mercy killings, excessive use of explosives)";
        UpdatePlayerSprite("army");
    }

    public void OnPointerEnter_Country()
    {
        badassDescText.text = "Wanted dead or alive.\nHe can make ya'll dance... with bullets. Ya'll.";
        UpdatePlayerSprite("country");
    }

    public void OnPointerEnter_Brother()
    {
        badassDescText.text = "He's one badass brother. He don't take no lip.\nHe enjoys milk and assorted dairy products.";
        UpdatePlayerSprite("brother");
    }

    public void OnPointerEnter_Biker()
    {
        badassDescText.text = "Hard as nails, dumb as a post.\nHe's more scars than skin.";
        UpdatePlayerSprite("biker");
    }

    /// <summary>
    /// Each click reads slot 0, sets the character and writes it back as player 1, since
    /// StateManager numbers players from 1 while its array starts at 0.
    /// </summary>
    public void OnClick_Army()
    {
        PlayerAttributes attr = StateManager.Instance.GetPlayerAttributes()[0];
        attr.badass = Badass.Army;
        StateManager.Instance.SetPlayerAttributes(1, attr);

        NextMenu();
    }

    public void OnClick_Country()
    {
        PlayerAttributes attr = StateManager.Instance.GetPlayerAttributes()[0];
        attr.badass = Badass.Country;
        StateManager.Instance.SetPlayerAttributes(1, attr);

        NextMenu();
    }

    public void OnClick_Brother()
    {
        PlayerAttributes attr = StateManager.Instance.GetPlayerAttributes()[0];
        attr.badass = Badass.Brother;
        StateManager.Instance.SetPlayerAttributes(1, attr);

        NextMenu();
    }

    public void OnClick_Biker()
    {
        PlayerAttributes attr = StateManager.Instance.GetPlayerAttributes()[0];
        attr.badass = Badass.Biker;
        StateManager.Instance.SetPlayerAttributes(1, attr);

        NextMenu();
    }

    /// <summary>
    /// Only the text is cleared; the preview keeps showing the last hovered character.
    /// </summary>
    public void OnPointerExit()
    {
        badassDescText.text = "";
    }

    public void OnClick_Back()
    {
        if (StateManager.Instance.GameMode == StateManager.GameModeEnum.Tutorial)
        {
            TransitionToLevel("MainMenu");
        }
        else
        {
            TransitionToLevel("MainMenu-Difficulty");
        }
    }
}
