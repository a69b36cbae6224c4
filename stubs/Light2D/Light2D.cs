// Stand-in for the 2DVLS asset's Light2D (a 2-D light holding its radius; nothing is lit here). The real asset is not available here.
using UnityEngine;

public class Light2D : MonoBehaviour
{
	float lightRadius = 1f;

	public float LightRadius { get { return lightRadius; } set { lightRadius = value; } }
}
