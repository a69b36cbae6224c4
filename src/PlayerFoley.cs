/*
 * Plays the player's movement sounds at the player's position; a landing at speed 10 or more gives
 * a thud, slower landings a random footstep.
 */
using UnityEngine;

public class PlayerFoley : MonoBehaviour {
    public AudioClip[] footStepClips;
    public AudioClip thudClip;
    public AudioClip jumpClip;
    public AudioClip shoutClip;

    public void Footstep() {
        if (footStepClips.Length == 0) {
            return;
        }
        // Random.Range with integers excludes the maximum, so any index into the clip array can be
        // picked.
        AudioClip footStep = footStepClips[Random.Range(0, footStepClips.Length)];
        AudioHelper.PlayClipAt(footStep, transform.position, AudioManager.PITCH_RANDOM);
    }

    public void Thud() {
        AudioHelper.PlayClipAt(thudClip, transform.position);
    }

    public void Thud(float velocity) {
        if (Mathf.Abs(velocity) >= 10) {
            Thud();
        } else {
            Footstep();
        }
    }

    public void Jump() {
        AudioHelper.PlayClipAt(jumpClip, transform.position);
    }

    public void Shout() {
        AudioHelper.PlayClipAt(shoutClip, transform.position);
    }
}
