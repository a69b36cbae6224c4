using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// Fades the shared HUD, clones the first player's HUD for each other active player, shows the
/// level timer and draws the boss health bar.
/// </summary>
public class HUDRenderer : MonoBehaviour
{
    public Texture2D progressBarEmpty; // This is the image to use as the background graphic for the progress bar.
    public Texture2D progressBarFull; // This is the image to use as the foreground graphic for the progress bar.
    public bool displayBossHealth = false; // Should the boss health progress bar be displayed above the player HUD?
    public Text time;
    public GameObject[] playerHud;
    private float alpha = 0.75f;
    public float bossHealth = 1f;
    private Vector2 pos;
    private Vector2 size;
    private float minHealth = 0.02f;

    void Awake ()
    {
        GetComponent<CanvasGroup>().alpha = alpha;
    }

    void Start ()
    {
        // Scale is truncated to a whole number so the bar texture is enlarged by an integer
        // factor; a GUIScale of 1.3 gives 2.6, then 2.
        float scale = 2*Global.Instance.GUIScale;
        scale = (int) scale;
        size = new Vector2(progressBarFull.width*scale, progressBarFull.height*scale);
        // Centres the bar horizontally and puts it one and a half bar heights above the bottom
        // edge of the screen.
        pos = new Vector2(Screen.width/2 - size.x/2, Screen.height - size.y*1.5f);
        
        // Spawn player HUDs for other players
        PlayerAttributes[] attr = StateManager.Instance.GetPlayerAttributes();
        // Starts at 1 because player one's HUD already exists in the scene and is used as the
        // template for the others.
        for (int i = 1; i < attr.Length; i++)
        {
            if (attr[i].active)
            {
                if (Debug.isDebugBuild) Debug.Log("Clone player HUD 0 to " + i);
                
                // Needs playerHud to hold at least as many slots as there are player attributes,
                // or this throws.
                var hud = (GameObject) Instantiate(playerHud[0], playerHud[i].transform.position, Quaternion.identity);
                hud.transform.parent = playerHud[i].transform;
                // Player numbers start at 1, so array slot 2 becomes player 3.
                hud.GetComponent<HUDRendererPlayer>().playerNumber = (i + 1);
                hud.transform.localScale = new Vector2(1, 1);
            }
        }
    }
	
	void Update ()
    {
        if (!Global.Instance.Paused)
        {
            if (!Global.Instance.Transitioning)
            {
                GetComponent<CanvasGroup>().alpha = alpha;
                TimeSpan t = TimeSpan.FromSeconds(Time.timeSinceLevelLoad);
                // Only the minute and second parts are shown, so after an hour the display wraps
                // back to 00m00s.
                time.text = string.Format("{0:D2}m{1:D2}s", t.Minutes, t.Seconds);
            }
            else
            {
                GetComponent<CanvasGroup>().alpha = 0f;
            }
        }
        else
        {
            // Hide the HUD if the game is paused
            GetComponent<CanvasGroup>().alpha = 0f;
        }
    }

    void OnGUI()
    {
        if (!displayBossHealth || Global.Instance.Paused) return;

        // Set the empty bar to be drawn with no background
        Color defaultColor = new Color(0, 0, 0, 0);
        GUI.backgroundColor = defaultColor;

        GUI.BeginGroup(new Rect(pos.x, pos.y, size.x, size.y));
            GUI.DrawTexture(new Rect(0, 0, size.x, size.y), progressBarEmpty, ScaleMode.StretchToFill);

            float health = bossHealth;
            // A living boss always shows at least a 2% sliver; zero or negative health skips the
            // clamp and draws an empty bar.
            if (bossHealth > 0)
            {
                health = Mathf.Clamp(bossHealth, minHealth, 1f);
            }

            // Begin the clipped group, which clips the full progress bar inside of the empty one
            GUI.BeginGroup(new Rect(0, 0, size.x * health, size.y));
                GUI.DrawTexture(new Rect(0, 0, size.x, size.y), progressBarFull, ScaleMode.StretchToFill);
            GUI.EndGroup();
        GUI.EndGroup();
    }
}
