// Stand-in for the 2DVLS asset's SinMove_VLS sample script (a component the game only switches on and off). The real asset is not available here.
using UnityEngine;

public class SinMove_VLS : MonoBehaviour { }
