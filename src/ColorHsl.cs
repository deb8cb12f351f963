/*
 * Holds a colour as a whole-degree hue plus saturation, lightness and alpha in 0 to 1. It converts
 * from and to Unity Color with the standard hexcone formulas. The setters clamp values, but the
 * constructors store them as given.
 */
using UnityEngine;

public class ColorHsl {

    private int _h;
    private float _s;
    private float _l;
    private float _a;

    public ColorHsl() {
        _h = 0;
        _s = _l = 0;
        _a = 1.0f;
    }

    public ColorHsl(int _h, float _s, float _l) {
        this._h = _h;
        this._s = _s;
        this._l = _l;
        _a = 1.0f;
    }

    public ColorHsl(int _h, float _s, float _l, float _a) : this(_h, _s, _l) {
        this._a = _a;
    }

    public ColorHsl(ColorHsl c) {
        _h = c._h;
        _s = c._s;
        _l = c._l;
        _a = c._a;
    }

    /// <summary>
    /// Converts from RGB. A grey input gives max == min: hue and saturation are 0.
    /// </summary>
    public ColorHsl(Color c) {
        _a = c.a;
        // Channel order here only feeds max and min, so it does not change the result.
        float[] rgbColors = new float[] { c.r, c.b, c.g };
        float max = Mathf.Max( rgbColors );
        float min = Mathf.Min( rgbColors );

        float rgbMaxMinusMin = ( max - min );
        _l = ( max + min ) / 2.0f;
        float tmpHue = 0;
        // For red-dominant colours a negative quotient is wrapped, e.g. g=0, b=0.5, range 1 gives
        // -0.5 + 6, so the hue comes out as 330.
        if( rgbMaxMinusMin == 0 )
            tmpHue = 0;
        else if( max == c.r )
            tmpHue = ( ( c.g - c.b ) / rgbMaxMinusMin + 6 ) % 6;
        else if( max == c.g )
            tmpHue = ( ( c.b - c.r ) / rgbMaxMinusMin ) + 2;
        else if( max == c.b )
            tmpHue = ( ( c.r - c.g ) / rgbMaxMinusMin ) + 4;

        // Hue is truncated to whole degrees, so converting back can shift it slightly.
        _h = ( int )( 60f * tmpHue );
        // Saturation is the range over 1 - |2l - 1|. Color(1, 0.5, 0) has range 1 and l 0.5, so s
        // = 1, and its hue is 30.
        if( rgbMaxMinusMin == 0 )
            _s = 0;
        else
            _s = rgbMaxMinusMin / ( 1 - Mathf.Abs( 2 * _l - 1 ) );
    }

    public int h { get { return _h; } set {
            if(value>360)value = 360;
            if(value<0)value = 0;
            _h = value;
        } }
    public float s { get { return _s; } set {
            if(value>1)value = 1;
            if(value<0)value = 0;
            _s = value;
        } }
    public float l { get { return _l; } set {
            if(value>1)value = 1;
            if(value<0)value = 0;
            _l = value;
        } }
    public float a { get { return _a; } set {
            if(value>1)value = 1;
            if(value<0)value = 0;
            _a = value;
        } }

    public Color getRGBColor() {
        // Inverse of the Color constructor. h 30, s 1, l 0.5 give chroma 1, tmpHue 0.5 and X 0.5,
        // so r = 1 and g = 0.5; m = 0 then returns (1, 0.5, 0).
        float chroma = _s * ( 1 - Mathf.Abs( 2 * _l - 1 ) );
        float tmpHue = ( _h % 360 ) / 60f;
        float X = chroma*( 1 - Mathf.Abs( tmpHue % 2 - 1 ) );
        float r = 0.0f, g = 0.0f, b = 0.0f;

        // Each branch covers a 60 degree sextant; a hue of 360 is taken as 0.
        if (tmpHue < 1)
        {
            r = chroma;
            g = X;
        }
        else if (tmpHue < 2)
        {
            r = X;
            g = chroma;
        }
        else if (tmpHue < 3)
        {
            g = chroma; b = X;
        }
        else if (tmpHue < 4)
        {
            g = X;
            b = chroma;
        }
        else if (tmpHue < 5)
        {
            r = X;
            b = chroma;
        }
        else if (tmpHue < 6)
        {
            r = chroma;
            b = X;
        }

        // m raises all channels equally so the result matches the lightness.
        float m = _l- 0.5f* chroma;
        float red = r + m;
        float green = g + m;
        float blue = b + m;
        return new Color( red, green, blue, _a );
    }

    public override string ToString() {
        return string.Format("HSL({0:F3}, {1:F3}, {2:F3}, {3:F3})", _h, _s, _l, _a);
    }
}
