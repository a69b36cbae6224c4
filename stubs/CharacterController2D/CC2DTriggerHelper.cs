// Stand-in for Prime31's CC2DTriggerHelper (the trigger child of a CharacterController2D; the scripts only find and remove it); the real package is not available here.
using UnityEngine;

public class CC2DTriggerHelper : MonoBehaviour
{
}
