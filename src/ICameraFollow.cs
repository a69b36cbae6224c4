/*
 * Contract for a camera follower exposing velocity, a settable target and shake by intensity.
 */
using UnityEngine;

public interface ICameraFollow {

    Vector3 Velocity {
        get;
    }

    Transform Target {
        get;
        set;
    }

    void Shake(float intensity);
}
