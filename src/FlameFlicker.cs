/*
 * Makes a flame flicker by scaling the radius of a child Light2D and the range of a child Light by
 * a shared modifier, relative to their values read in Start.
 */
using UnityEngine;


public class FlameFlicker : MonoBehaviour
{
    Light2D _light2d;
    UnityEngine.Light _light;
    float baseLightRange;
    float baseLight2dRange;
    public float lowRange = 0.5f;
    public float highRange = 1.0f;
    public float rate = 1.0f;
    int direction = -1;
    float modifier = 1.0f;


	void Start ()
	{
        _light2d = GetComponentInChildren<Light2D>();
        if (_light2d)
        {
            baseLight2dRange = _light2d.LightRadius;
        }

        _light = GetComponentInChildren<UnityEngine.Light>();
        if (_light)
        {
            baseLightRange = _light.range;
        }
	}


    void Update()
    {
        if (_light2d)
        {
            _light2d.LightRadius = baseLight2dRange * modifier;
        }
        if (_light)
        {
            _light.range = baseLightRange * modifier;
        }
        // The modifier moves at rate per second and reverses once it passes lowRange or highRange,
        // so with the defaults it takes about half a second each way between 0.5 and 1. The bound
        // can be overshot by one frame's step, and that value is applied next frame.
        modifier += direction * rate * Time.deltaTime;
        if (direction == -1 && modifier < lowRange)
        {
            direction = 1;
        }
        else if (direction == 1 && modifier > highRange)
        {
            direction = -1;
        }
    }
}
