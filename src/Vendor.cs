/*
 * Runs a shop where each player stands at an item, sees its details in a per-player dialog and
 * presses a button to buy it. Start snapshots each player's input device and sizes the selection
 * array from StateManager's attributes; VendorItem triggers call Display and Hide to set or clear
 * a player's selection, and Update polls input to call Buy. Buy checks coins, applies the item by
 * key, charges and saves on success, then rebuilds the player's arm. Arrays are indexed by
 * playerNum - 1, so player numbers start at 1.
 */
using InControl;
using UnityEngine;
using UnityEngine.UI;

public class Vendor : MonoBehaviour {

    /// <summary>
    /// One dialog per player, indexed by playerNum - 1, so it needs at least as many entries as
    /// there are players.
    /// </summary>
    public VendorItemInfoDialog[] infoDialogs;
    public FadeToLevel fadeToLevel;

    private InputDevice[] playerInputDevices;
    private VendorItem[] playerSelectedItems;

    public AudioClip positiveClip;
    public AudioClip negativeClip;

    private void Start() {
        PlayerAttributes[] attrs =  StateManager.Instance.GetPlayerAttributes();
        playerInputDevices = new InputDevice[attrs.Length];
        playerSelectedItems = new VendorItem[attrs.Length];
        for (int i = 0; i < attrs.Length; i++) {
            playerInputDevices[i] = attrs[i].input.inputDevice;
        }
        // Points fadeToLevel at the level StateManager has queued next.
        fadeToLevel.levelName = StateManager.Instance.NextLevelName;
    }

    public void Display(VendorItem item, Player p) {
        infoDialogs[p.playerNum - 1].Refresh(item.itemInfo);
        // Places the dialog 5 units above the item in world space.
        infoDialogs[p.playerNum - 1].transform.position = item.transform.position + new Vector3(0,5,0);
        infoDialogs[p.playerNum - 1].gameObject.SetActive(true);

        // HandleInput buys from this slot; VendorItem calls Display on every stay step, so it
        // follows the last item touched.
        playerSelectedItems[p.playerNum - 1] = item;
    }

    public void Hide(Player p) {
        infoDialogs[p.playerNum - 1].gameObject.SetActive(false);

        // Clears the selection whichever item was left; an item the player still touches restores
        // it on its next stay step.
        playerSelectedItems[p.playerNum - 1] = null;
    }

    private void HandleInput() {
        for (int i = 0; i < playerSelectedItems.Length; i++) {
            InputDevice player_device = playerInputDevices[i];

            // In single player the currently active device counts rather than the stored one, so
            // switching controllers in the shop still works.
            if (StateManager.Instance.IsSinglePlayer) {
                player_device = InputManager.ActiveDevice;
            }

            if (playerSelectedItems[i]) {
                // Y on the keyboard also buys in single player; WasPressed and GetKeyDown are true
                // only on the press frame, so holding buys once.
                if ((StateManager.Instance.IsSinglePlayer && Input.GetKeyDown(KeyCode.Y)) || player_device.Action4.WasPressed) {
                    // i+1 converts back to the 1-based player number Buy expects.
                    Buy( playerSelectedItems[i].itemInfo, i+1);
                }
            }
        }
    }

    public void Update() {
        HandleInput();
    }

    public void Buy(VendorItemInfo itemInfo, int playerNum) {

        Player p = Global.Instance.GetPlayerByNum(playerNum);

        bool success = false;

        // Too few coins ends here with the negative clip, before any change and before the arm is
        // rebuilt; coins equal to the price are enough.
        if ( p.Attributes.coins < itemInfo.price ) {
            if (negativeClip != null) {
                AudioHelper.PlayClipUI(negativeClip);
            }
            return;
        }

        switch (itemInfo.itemKey) {
            // Rises by 5 while below 50, so from 45 one more purchase gives 50 and later ones are
            // refused.
            case "RateOfFire":
                if ( p.Attributes.rateOfFire < 50f ) {
                    p.Attributes.rateOfFire +=5f;
                    success = true;
                }
                
                break;
            case "Cooldown":
                if (p.Attributes.coolDown < 50f ) {
                    p.Attributes.coolDown += 5f;
                    success = true;
                }
                break;
            case "FlamethrowerRange":
                // Checked before adding, so the last accepted purchase can leave the multiplier up
                // to 0.1 above 1.5.
                if ( p.Attributes.flamethrowerSpeedMultiplier < 1.5f) {
                    p.Attributes.flamethrowerSpeedMultiplier += 0.1f;
                    success = true;
                }
                break;
            case "MachineGunBurst":
                if (!p.Attributes.machineGunBurstMode) {
                    p.Attributes.machineGunBurstMode = true;
                    success = true;
                }
                break;
            case "WaveSpread":
                if (!p.Attributes.waveSpread) {
                    p.Attributes.waveSpread = true;
                    success = true;
                }
                break;
            case "PiercingLaser":
                if (!p.Attributes.piercingLaser) {
                    p.Attributes.piercingLaser = true;
                    success = true;
                }
                break;
            case "MachineGun":
                // Weapon items are refused if that type is already held; otherwise a fresh
                // instance replaces the current weapon.
                if (!(p.Attributes.currWeapon is MachineGun)) {
                    p.Attributes.currWeapon = new MachineGun();
                    success = true;
                }
                break;
            case "LaserGun":
                if (!(p.Attributes.currWeapon is LaserGun)) {
                    p.Attributes.currWeapon = new LaserGun();
                    success = true;
                }
                break;
            case "Flamethrower":
                if (!(p.Attributes.currWeapon is Flamethrower)) {
                    p.Attributes.currWeapon = new Flamethrower();
                    success = true;
                }
                break;
            case "SpreadGun":
                if (!(p.Attributes.currWeapon is SpreadGun)) {
                    p.Attributes.currWeapon = new SpreadGun();
                    success = true;
                }
                break;
            case "Shield":
                if (p.Attributes.shields < 9) {
                    p.Attributes.shields++;
                    success = true;
                }
                break;
            case "Shield3":
                // A pack needs room for its whole amount: at 7 shields the 3-pack is refused while
                // a single still fits.
                if (p.Attributes.shields + 3 <= 9) {
                    p.Attributes.shields+=3;
                    success = true;
                }
                break;
            case "Whiskey":
                if (p.Attributes.whiskey < 9) {
                    p.Attributes.whiskey++;
                    success = true;
                }
                break;
            case "Whiskey2":
                // At 8 whiskey the 2-pack is refused while a single is still sold.
                if (p.Attributes.whiskey + 2 <= 9) {
                    p.Attributes.whiskey+=2;
                    success = true;
                }
                break;
            case "WeaponShield":
                if (!p.Attributes.weaponShield) {
                    p.Attributes.weaponShield = true;
                    success = true;
                }
                break;
            case "1UP":
                if (p.Attributes.lives < 99)
                {
                    p.Attributes.lives++;
                    success = true;
                }
                break;
            // Unknown keys leave success false, so the negative clip plays and nothing is charged.
            default:
                break;
        }

        if (success) {
            if ( positiveClip != null ) {
                AudioHelper.PlayClipUI(positiveClip);
            }

            // Coins are taken only after the item was applied, then the attributes are saved
            // through the player.
            p.Attributes.coins -= itemInfo.price;
            p.SaveAttributes(p.Attributes);
        } else if (negativeClip != null) {
            AudioHelper.PlayClipUI(negativeClip);
        }

        // Runs for accepted and refused purchases alike, so the arm picks up any new weapon or
        // upgrade.
        p.GetComponentInChildren<PlayerArm>().Init(p.Attributes);

    }
}
