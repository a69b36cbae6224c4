/*
 * Looks up level data by scene name and sums par values over the main run. GetLevelInfo builds a
 * fresh LevelInfo on each call from a fixed switch, giving a display name, par score, par time and
 * act label. The two totals run finalParLevels through it.
 */
using UnityEngine;

public class LevelInfoManager {
    /// <summary>
    /// The ten scenes summed for the full-run pars; CaveSecret, DesertSecret, SuperSecret and the
    /// challenges are left out.
    /// </summary>
    private static string[] finalParLevels = new string[]
    {
        "TutorialNew",
        "City",
        "Default",
        "Uphill",
        "Mountain",
        "Ascension",
        "Desert",
        "AlienShip",
        "AlienShipBoss",
        "Space",
    };

    public static int GetFinalParTime ()
    {
        // With the values below the total is 45 + 120 + 90 + 150 + 120 + 180 + 150 + 120 + 150 +
        // 210 = 1335.
        int parTime = 0;

        foreach (string key in finalParLevels)
        {
            parTime += GetLevelInfo(key).parTime;
        }

        return parTime;
    }

    public static int GetFinalParScore()
    {
        // Summed the same way, the par scores below give 67200.
        int parScore = 0;

        foreach (string key in finalParLevels)
        {
            parScore += GetLevelInfo(key).parScore;
        }

        return parScore;
    }

    public static LevelInfo GetLevelInfo (string name)
    {
        // A new object per call, so changing a returned one does not affect later lookups.
        LevelInfo levelInfo = new LevelInfo();

        // Keys are scene names, which can differ from the display name: "Default" shows as Forest
        // and "Uphill" as Cave. Secret entries carry a -S act label.
        switch (name)
        {
            case "TutorialNew":
                levelInfo.name = "Apartment";
                levelInfo.parScore = 1200;
                levelInfo.parTime = 45;
                levelInfo.actNumber = "0";
                break;
            case "City":
                levelInfo.name = "City";
                levelInfo.parScore = 5500;
                levelInfo.parTime = 120;
                levelInfo.actNumber = "1";
                break;
            case "Default":
                levelInfo.name = "Forest";
                levelInfo.parScore = 6000;
                levelInfo.parTime = 90;
                levelInfo.actNumber = "2";
                break;
            case "Uphill":
                levelInfo.name = "Cave";
                levelInfo.parScore = 5000;
				levelInfo.parTime = 150;
                levelInfo.actNumber = "3";
                break;
            case "CaveSecret":
                levelInfo.name = "Cave Secret";
                levelInfo.parScore = 1750;
                levelInfo.parTime = 30;
                levelInfo.actNumber = "3-S";
                break;
            case "Mountain":
                levelInfo.name = "Mountain";
                levelInfo.parScore = 5500;
                levelInfo.parTime = 120;
                levelInfo.actNumber = "4";
                break;
            case "Ascension":
                levelInfo.name = "The Ascent";
                levelInfo.parScore = 12000;
                levelInfo.parTime = 180;
                levelInfo.actNumber = "5";
                break;
            case "Desert":
                levelInfo.name = "Infected Planet";
                levelInfo.parScore = 6000;
                levelInfo.parTime = 150;
                levelInfo.actNumber = "6";
                break;
            case "DesertSecret":
                levelInfo.name = "Infected Planet Secret";
                levelInfo.parScore = 5000;
                levelInfo.parTime = 30;
                levelInfo.actNumber = "6-S";
                break;
            case "AlienShip":
                levelInfo.name = "Alien Ship";
                levelInfo.parScore = 2500;
                levelInfo.parTime = 120;
                levelInfo.actNumber = "7";
                break;
            case "AlienShipBoss":
                levelInfo.name = "Alien Ship Core";
                levelInfo.parScore = 3500;
                levelInfo.parTime = 150;
                levelInfo.actNumber = "7-B";
                break;
			case "Space":
				levelInfo.name = "Space";
				levelInfo.parScore = 20000;
				levelInfo.parTime = 210;
                levelInfo.actNumber = "8";
				break;
			case "SuperSecret":
				levelInfo.name = "Super Secret";
				levelInfo.parScore = 8000;
				levelInfo.parTime = 210;
                levelInfo.actNumber = "S-S";
				break;
            // Challenges set only a name and par time, leaving par score and act label at
            // LevelInfo's defaults.
            case "Challenge01":
                levelInfo.name = "Cola Can Craze";
                levelInfo.parTime = 20;
                break;
            case "Challenge02":
				levelInfo.name = "Turret Tumbler";
				levelInfo.parTime = 15;
				break;
            case "Challenge03":
				levelInfo.name = "Dig Dug Disaster";
				levelInfo.parTime = 25;
				break;
            case "Challenge05":
				levelInfo.name = "Portal Puzzler";
				levelInfo.parTime = 25;
				break;
            // An unknown name returns a LevelInfo with every field at its default, with no error.
            default:
				break;
		}
		
		return levelInfo;
	}
}
