/*
 * Pairs the speed and direction curves that Drifter follows for one movement.
 */
using UnityEngine;

public class Movement : MonoBehaviour
{
    public ExtendedCurve SpeedCurve;
    public ExtendedCurve DirectionCurve;
    public bool CanFire;
}
