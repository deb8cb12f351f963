using UnityEngine;

/// <summary>
/// Hue/saturation/value conversion with every channel normalised to 0..1 (unlike ColorHsl, which
/// is HSL with the hue in degrees).
/// </summary>
public static class ColorHSV
{
    /// <summary>
    /// The hue wraps, so 1.1 is the same as 0.1.
    /// </summary>
    public static Color FromHsv(float p_h, float p_s, float p_v, float p_a)
    {
        float h = (p_h - Mathf.Floor(p_h)) * 6f;
        int sector = (int)h;
        float f = h - sector;
        float p = p_v * (1f - p_s);
        float q = p_v * (1f - p_s * f);
        float t = p_v * (1f - p_s * (1f - f));

        switch (sector)
        {
            case 0: return new Color(p_v, t, p, p_a);
            case 1: return new Color(q, p_v, p, p_a);
            case 2: return new Color(p, p_v, t, p_a);
            case 3: return new Color(p, q, p_v, p_a);
            case 4: return new Color(t, p, p_v, p_a);
            default: return new Color(p_v, p, q, p_a);
        }
    }
}
