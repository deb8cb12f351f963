/*
 * Curve settings that Drifter reads as a base value plus a scaled curve sample; Init gives a null
 * Curve a linear 0-to-1 ramp.
 */
using UnityEngine;

public class ExtendedCurve : MonoBehaviour
{
    public float BaseValue;
    public AnimationCurve Curve;
    public float CurveDurationFactor;
    public float CurveValueFactor;

    public void Init()
    {
        if (Curve == null)
        {
            Curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
        }
    }
}
