using UnityEngine;

/// <summary>
/// Flash of a Laser: where the beam hits (impact) or leaves the ship (shoot).
/// </summary>
public class LaserImpact : MonoBehaviour
{
    /// <summary>
    /// Colours are normalised HSV (hue 0..1) and go to the HSV-animated curves of the flash.
    /// </summary>
    public void setColors(Vector4 p_start, Vector4 p_end)
    {
        foreach (LerpExtendedCurve curve in GetComponents<LerpExtendedCurve>())
        {
            if (curve.PropertyType == LerpExtendedCurve.PROPERTY_TYPE.VECTOR4_HSV)
            {
                curve.Vector4Start = p_start;
                curve.Vector4End = p_end;
            }
        }
    }
}
