/*
 * Runs the intro cut scene on top of CutSceneBase: it shows the first player's close-up sprite,
 * offers two ambient-light presets, and skips to TutorialNew on a button, Escape or left click.
 */
using UnityEngine;
using InControl;

public class IntroCutScene : CutSceneBase
{
	public SpriteRenderer badassSprite;

    private void Start()
	{
        if (badassSprite)
        {
            Debug.Log(StateManager.Instance.GetPlayerAttributes()[0].badass.ToString());
            // A badass value that prints as X loads Sprites/Intro/X-closeup.
            badassSprite.sprite = (Sprite)Resources.Load("Sprites/Intro/" + StateManager.Instance.GetPlayerAttributes()[0].badass.ToString() + "-closeup", typeof(Sprite));
        }
    }

    public void LoadFirstLevel() 
	{
		Global.Instance.FadeToLevel ("TutorialNew", 0f);
	}

    public void SetCityLighting()
    {
        Color color;
        if (ColorUtility.TryParseHtmlString("#666554", out color))
        {
            RenderSettings.ambientLight = color;
        }
    }

    public void SetDefaultLighting()
    {
        Color color;
        if (ColorUtility.TryParseHtmlString("#808080", out color))
        {
            RenderSettings.ambientLight = color;
        }
    }

    private void Update()
	{
		base.Update ();
		if (InputManager.ActiveDevice.Command.WasPressed ||
            InputManager.ActiveDevice.Action1.WasPressed ||
            InputManager.ActiveDevice.Command.WasPressed || 
            Input.GetKeyDown (KeyCode.Escape) ||
            Input.GetMouseButtonDown(0))
		{
			// Ignored while Global reports a transition; otherwise pending cut-scene coroutines
			// stop and text clears before the fade.
			if (!Global.Instance.Transitioning) 
			{
				StopAllCoroutines();
				ClearText();
				Global.Instance.FadeToLevel ("TutorialNew", 0f);
			}
		}
	}
}
