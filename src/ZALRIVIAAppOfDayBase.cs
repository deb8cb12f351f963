/*
 * A component whose Start and Update methods run no code.
 */
using UnityEngine;

public class ZALRIVIAAppOfDayBase : MonoBehaviour {

    void Start()
    {
    }

    void Update()
    {
    }
}
