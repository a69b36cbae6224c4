using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using InControl;

/// <summary>
/// Pauses the game while the warning animation plays, then resumes it once the animation has
/// finished.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class BossWarning : MonoBehaviour
{
	private bool triggered = false;
	public Animator warningAnimator;

    public void Start()
    {
        // Listens for controller loss in multiplayer or when player 1 uses a joystick.
        if(!StateManager.Instance.IsSinglePlayer || StateManager.Instance.GetPlayerAttributes(1).input.inputType == InputType.Joystick)
        {
            InputManager.OnDeviceDetached += OnDeviceDetached;
        }
    }

    /// <summary>
    /// Drops the warning: a later entry shows none, and a system pause of a warning that is playing
    /// gives way to the player's pause, which the player can lift.
    /// </summary>
    private void OnDeviceDetached(InputDevice device)
    {
        triggered = true;
        StopAllCoroutines();
        if (Global.Instance.Paused && Global.Instance.PauseSource == Global.PauseSourceEnum.System)
        {
            Global.Instance.Unpause();
        }
        Global.Instance.Pause();
        // A second lost pad finds the warning already gone.
        if (warningAnimator)
        {
            Destroy(warningAnimator.gameObject);
        }
    }

    private void OnDestroy()
    {
        InputManager.OnDeviceDetached -= OnDeviceDetached;
    }

    /// <summary>
    /// Waits in unscaled time so it keeps counting while the game is paused.
    /// </summary>
    private IEnumerator WaitForRealSeconds(float time) {
        float start = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < start + time) {
            yield return null;
        }
    }

    public void OnTriggerEnter2D(Collider2D other)
	{
		if(!triggered && other.CompareTag("Player"))
		{
			triggered = true;
			GetComponent<AudioSource>().Play();
			warningAnimator.Play("BossWarning");
			StartCoroutine(CheckForCompletion());
			Global.Instance.Pause(Global.PauseSourceEnum.System);
		}
	}

	public IEnumerator CheckForCompletion()
	{
		yield return StartCoroutine(WaitForRealSeconds(0.5f));
		// A normalizedTime above 1 means the first loop of the warning has finished. Until then it
		// polls every half second.
		if(warningAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1)
		{
			Global.Instance.Unpause();
		}
		else
		{
			StartCoroutine(CheckForCompletion());
		}
	}
}
