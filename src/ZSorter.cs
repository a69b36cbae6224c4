/*
 * Spreads enemies along z at Start: every found instance of each listed type, in the listed order,
 * gets its own z, each one increment below the last. With the default -0.01, the first object sits
 * at -0.01, the second at -0.02, and the count continues across types.
 */
using UnityEngine;

public class ZSorter : MonoBehaviour {

    float currentIncrement;

    public float increment = -0.01f;

    void Sort<T>() where T : MonoBehaviour {
        T[] monoBehaviours = FindObjectsOfType<T>();

        foreach (T m in monoBehaviours) {
            m.transform.position = new Vector3( m.transform.position.x, m.transform.position.y, currentIncrement );
            currentIncrement += increment;
        }
    }

    private void Start () {
        // Starting at increment rather than 0 keeps every sorted object off z = 0.
        currentIncrement = increment;

        Sort<Enemy_GunTrooper>();
        Sort<Enemy_CannonTrooper>();
        Sort<Enemy_Trooper>();
        Sort<Enemy_Dog>();
        Sort<Enemy_Bat>();
        Sort<Enemy_Spitter>();
        Sort<Enemy_Jumper>();
        Sort<Enemy_Critter>();
    }
}
