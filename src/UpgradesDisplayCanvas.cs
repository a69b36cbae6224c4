/*
 * Writes a player's upgrade state into six text fields: percentages with sign prefixes, the
 * flamethrower multiplier as a percent, and unlock flags as a label or a dash.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradesDisplayCanvas : MonoBehaviour {

    public Text cooldownText;
    public Text rateOfFireText;
    public Text flamethrowerRangeText;
    public Text machineGunBurstModeText;
    public Text laserGunUpgradeText;
    public Text spreadGunUpgradeText;

    public void Refresh(PlayerAttributes currPlayerAttr) {
        // Values are shown as stored, so a coolDown of 15 reads -15%.
        cooldownText.text = "-" + currPlayerAttr.coolDown.ToString() + "%";
        rateOfFireText.text = "+" + currPlayerAttr.rateOfFire.ToString() + "%";
        // A multiplier of 1.5 shows as 150%.
        flamethrowerRangeText.text = (currPlayerAttr.flamethrowerSpeedMultiplier * 100f).ToString() + "%";
        machineGunBurstModeText.text = currPlayerAttr.machineGunBurstMode ? "Burst" : "-";
        laserGunUpgradeText.text = currPlayerAttr.piercingLaser ? "Pierce" : "-";
        spreadGunUpgradeText.text = currPlayerAttr.waveSpread ? "Wave" : "-";
    }
}
