/*
 * Per-player HUD panel: each frame it looks up the player with playerNumber and copies lives,
 * score, whiskey, shields, coins, health and current weapon into its UI. It hides itself by
 * setting its CanvasGroup alpha to 0 when that player is missing, or when the game is paused
 * outside movie mode.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// Update sets this group's alpha every frame, so the component must be present.
/// </summary>
[RequireComponent (typeof(CanvasGroup))]
public class HUDRendererPlayer : MonoBehaviour
{
    /// <summary>
    /// 1-based; HUDRenderer sets i + 1 on each clone it makes for the extra players.
    /// </summary>
    public int playerNumber = 1;
    public Text lives;
    public Text score;
    public Text whiskey;
    public Text coins;
    public Text shield;
    public Text health;
    public Image badassHead;
    public Image heartImage;
    public Image weaponImage;
    public Sprite[] heartSprites;
    /// <summary>
    /// Both weapon arrays are indexed by the current weapon's pickup type cast to int, so their
    /// order must follow that enum.
    /// </summary>
    public Sprite[] powerupSprites;
    public Sprite[] powerupShieldedSprites;
    public Animator healthAnimator;

    private void Start ()
    {
        Player player = Global.Instance.GetPlayerByNum(playerNumber);
        if (player != null)
        {
            // The path uses the badass name in lower case, e.g. UI/HUD/army-head for Badass.Army;
            // it is loaded only here, so a later character change is not shown.
            Sprite _badassHead = Resources.Load<Sprite>("UI/HUD/" + player.Attributes.badass.ToString().ToLower() + "-head");
            if (Debug.isDebugBuild) Debug.Log("Loading sprite from Resources: UI/HUD/" + player.Attributes.badass.ToString().ToLower() + "-head");
            badassHead.sprite = _badassHead;
        }
    }

    private void Update ()
    {
        Player player = Global.Instance.GetPlayerByNum(playerNumber);
        // MovieMode keeps the HUD visible while the game is paused.
        if (player != null && (!Global.Instance.Paused || StateManager.Instance.MovieMode))
        {
            GetComponent<CanvasGroup>().alpha = 1f;

            // Fixed-width formats pad with zeros: lives 3 shows 03, score 1234 shows 001234,
            // shields 4.5 shows 04.5.
            lives.text = player.Attributes.lives.ToString("00");
            score.text = player.Attributes.score.ToString("000000");
            whiskey.text = player.Attributes.whiskey.ToString("00");
            shield.text = player.Attributes.shields.ToString("00.0");
            // Coins and health are optional and update only when assigned and active.
            if (coins && coins.IsActive()) coins.text = player.Attributes.coins.ToString("000");
            if (health && health.IsActive())
            {
                // Health below 1 plays the LowHealth animation state; anything else plays Regular.
                if (player.Attributes.health < 1f)
                {
                    healthAnimator.Play(Animator.StringToHash("LowHealth"));
                }
                else
                {
                    healthAnimator.Play(Animator.StringToHash("Regular"));
                }
                if (player.Attributes.health <= 0)
                {
                    health.text = "0%";
                }
                else
                {
                    // Shows health * 100 / 4, truncated and clamped to 1..100: health 2.0 shows
                    // 50%, and 0.005 gives 0 but shows 1%, so any positive health shows at least
                    // 1%.
                    health.text = Mathf.Clamp((int)(((player.Attributes.health * 100)) / 4), 1, 100).ToString() + "%";
                }
            }

            if (player.Attributes.weaponShield)
            {
                weaponImage.sprite = powerupShieldedSprites[(int)player.Attributes.currWeapon.ToPickupType()];
            }
            else
            {
                weaponImage.sprite = powerupSprites[(int)player.Attributes.currWeapon.ToPickupType()];
            }
        }
        else
        {
            // Hide the HUD
            GetComponent<CanvasGroup>().alpha = 0f;
        }
    }
}
