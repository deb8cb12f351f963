/*
 * Animates one property over time. Each frame, the elapsed time is fed through Curve, and the
 * result interpolates between the Start and End fields for PropertyType. That value is written
 * into a light, transform or material property chosen by TargetType. Time restarts whenever the
 * component is enabled.
 */
using UnityEngine;

public class LerpExtendedCurve : MonoBehaviour
{
    /// <summary>
    /// This selects which Start/End pair is interpolated. VECTOR4_HSV interpolates the Vector4 pair
    /// and passes its four components, in order, to ColorHSV.FromHsv, so the blend happens in that
    /// space rather than in RGB.
    /// </summary>
    public enum PROPERTY_TYPE
    {
        FLOAT,
        COLOR,
        VECTOR2,
        VECTOR3,
        /* Vector ou Quaternion */
        VECTOR4,
        VECTOR4_HSV,
    }

    /// <summary>
    /// A pairing of TargetType and PropertyType that Update does not list does nothing.
    /// </summary>
    public enum TARGET_TYPE
    {
        MATERIAL,
        TRANSFORM_POSITION,
        TRANSFORM_SCALE,
        TRANSFORM_ROTATION,
        LIGHT_COLOR,
        LIGHT_INTENSITY,
        LIGHT_RANGE,
    }

    public PROPERTY_TYPE PropertyType;
    public TARGET_TYPE TargetType;

    public AnimationCurve Curve;
    /// <summary>
    /// This is the time in seconds that maps to curve position 1. At 0, the curve is never sampled
    /// and the factor stays 0, so the Start value is held.
    /// </summary>
    public float CurveDurationFactor = 1.0f;
    /// <summary>
    /// When set, time advances by unscaled delta time, so Time.timeScale does not slow the
    /// animation.
    /// </summary>
    public bool TimescaleIndependant;

    public float FloatStart;
    public float FloatEnd = 1.0f;
    public Color ColorStart = Color.black;
    public Color ColorEnd = Color.white;
    public Vector2 Vector2Start = Vector2.zero;
    public Vector2 Vector2End = Vector2.one;
    public Vector3 Vector3Start = Vector3.zero;
    public Vector3 Vector3End = Vector3.one;
    public Vector4 Vector4Start = Vector4.zero;
    public Vector4 Vector4End = Vector4.one;

    public Transform TargetTransform;
    public Light TargetLight;
    public Material TargetMaterial;
    public string TargetMaterialProperty;
    /// <summary>
    /// Use the renderer's shared material, which every user of it shares, rather than Unity's
    /// per-renderer instance from material.
    /// </summary>
    public bool TargetMaterialUseShared;

    private float _time_elapsed;

    /// <summary>
    /// This exposes the elapsed time so it can be read or set from outside to jump within the
    /// animation.
    /// </summary>
    public float timeElased { get { return _time_elapsed; } set { _time_elapsed = value; } }
    /// <summary>
    /// The curve output is used directly as the lerp factor, and the Lerp calls clamp it to 0..1.
    /// Example: with a duration of 2 and 1 second elapsed, a linear curve is sampled at 0.5 and
    /// gives 0.5.
    /// </summary>
    private float ExtendedCurveValue
    {
        get
        {
            if (CurveDurationFactor == 0)
            {
                return 0.0f;
            }

            return Curve.Evaluate(_time_elapsed / CurveDurationFactor);
        }
    }

    private void OnEnable()
    {
        // Each enable restarts from time 0. The material fallback only applies when no
        // TargetMaterial was assigned.
        Initialize();
        if (TargetType == TARGET_TYPE.MATERIAL && TargetMaterial == null)
        {
            SpriteRenderer sprite_renderer = GetComponent<SpriteRenderer>();
            if (sprite_renderer != null)
            {
                // If there is no SpriteRenderer, TargetMaterial stays null.
                TargetMaterial = TargetMaterialUseShared ? sprite_renderer.sharedMaterial : sprite_renderer.material;
            }
        }
    }

    private void Update()
    {
        _time_elapsed += TimescaleIndependant ? Time.unscaledDeltaTime : Time.deltaTime;

        Vector4 hsvf;
        Color color;

        switch (TargetType)
        {
            case TARGET_TYPE.LIGHT_COLOR:
                switch (PropertyType)
                {
                    case PROPERTY_TYPE.COLOR:
                        TargetLight.color = Evaluate<Color>();
                        break;
                    case PROPERTY_TYPE.VECTOR3:
                        Vector3 rgb = Evaluate<Vector3>();
                        TargetLight.color = new Color(rgb[0], rgb[1], rgb[2]);
                        break;
                    case PROPERTY_TYPE.VECTOR4:
                        Vector4 rgba = Evaluate<Vector4>();
                        TargetLight.color = new Color(rgba[0], rgba[1], rgba[2], rgba[3]);
                        break;
                    // The interpolated Vector4 is converted to a color only after blending.
                    case PROPERTY_TYPE.VECTOR4_HSV:
                        hsvf = Evaluate<Vector4>();
                        TargetLight.color = ColorHSV.FromHsv(hsvf[0], hsvf[1], hsvf[2], hsvf[3]);
                        break;
                }
                break;

            case TARGET_TYPE.LIGHT_INTENSITY:
                switch (PropertyType)
                {
                    case PROPERTY_TYPE.FLOAT:
                        TargetLight.intensity = Evaluate<float>();
                        break;
                }
                break;

            case TARGET_TYPE.LIGHT_RANGE:
                switch (PropertyType)
                {
                    case PROPERTY_TYPE.FLOAT:
                        TargetLight.range = Evaluate<float>();
                        break;
                }
                break;

            case TARGET_TYPE.TRANSFORM_POSITION:
                switch (PropertyType)
                {
                    case PROPERTY_TYPE.VECTOR2:
                        // A Vector2 becomes a Vector3 with z set to 0, and a Vector4 loses its w,
                        // through Unity's implicit conversions.
                        TargetTransform.localPosition = Evaluate<Vector2>();
                        break;
                    case PROPERTY_TYPE.VECTOR3:
                        TargetTransform.localPosition = Evaluate<Vector3>();
                        break;
                    case PROPERTY_TYPE.VECTOR4:
                        TargetTransform.localPosition = Evaluate<Vector4>();
                        break;
                }
                break;

            case TARGET_TYPE.TRANSFORM_SCALE:
                switch (PropertyType)
                {
                    case PROPERTY_TYPE.VECTOR2:
                        TargetTransform.localScale = Evaluate<Vector2>();
                        break;
                    case PROPERTY_TYPE.VECTOR3:
                        TargetTransform.localScale = Evaluate<Vector3>();
                        break;
                    case PROPERTY_TYPE.VECTOR4:
                        TargetTransform.localScale = Evaluate<Vector4>();
                        break;
                }
                break;

            case TARGET_TYPE.TRANSFORM_ROTATION:
                switch (PropertyType)
                {
                    case PROPERTY_TYPE.VECTOR2:
                        // Components are Euler angles in degrees; a Vector2 leaves Z at 0, and a
                        // Vector4's w is dropped.
                        TargetTransform.localRotation = Quaternion.Euler(Evaluate<Vector2>());
                        break;
                    case PROPERTY_TYPE.VECTOR3:
                        TargetTransform.localRotation = Quaternion.Euler(Evaluate<Vector3>());
                        break;
                    case PROPERTY_TYPE.VECTOR4:
                        TargetTransform.localRotation = Quaternion.Euler(Evaluate<Vector4>());
                        break;
                }
                break;

            case TARGET_TYPE.MATERIAL:
                switch (PropertyType)
                {
                    case PROPERTY_TYPE.COLOR:
                        TargetMaterial.SetColor(TargetMaterialProperty, Evaluate<Color>());
                        break;
                    case PROPERTY_TYPE.FLOAT:
                        TargetMaterial.SetFloat(TargetMaterialProperty, Evaluate<float>());
                        break;
                    case PROPERTY_TYPE.VECTOR2:
                        TargetMaterial.SetVector(TargetMaterialProperty, Evaluate<Vector2>());
                        break;
                    case PROPERTY_TYPE.VECTOR3:
                        TargetMaterial.SetVector(TargetMaterialProperty, Evaluate<Vector3>());
                        break;
                    case PROPERTY_TYPE.VECTOR4:
                        TargetMaterial.SetVector(TargetMaterialProperty, Evaluate<Vector4>());
                        break;
                    case PROPERTY_TYPE.VECTOR4_HSV:
                        hsvf = Evaluate<Vector4>();
                        color = ColorHSV.FromHsv(hsvf[0], hsvf[1], hsvf[2], hsvf[3]);
                        TargetMaterial.SetColor(TargetMaterialProperty, color);
                        break;
                }
                break;
        }
    }

    public void Initialize()
    {
        _time_elapsed = 0.0f;
    }
    /// <summary>
    /// This picks the Start/End pair by the requested type and returns it boxed through object. Any
    /// other type yields default(T).
    /// </summary>
    private T Evaluate<T>()
    {
        if (typeof(T) == typeof(float))
        {
            return (T)(object)Mathf.Lerp(FloatStart, FloatEnd, ExtendedCurveValue);
        }
        else if (typeof(T) == typeof(Color))
        {
            return (T)(object)Color.Lerp(ColorStart, ColorEnd, ExtendedCurveValue);
        }
        else if (typeof(T) == typeof(Vector2))
        {
            return (T)(object)Vector2.Lerp(Vector2Start, Vector2End, ExtendedCurveValue);
        }
        else if (typeof(T) == typeof(Vector3))
        {
            return (T)(object)Vector3.Lerp(Vector3Start, Vector3End, ExtendedCurveValue);
        }
        else if (typeof(T) == typeof(Vector4))
        {
            return (T)(object)Vector4.Lerp(Vector4Start, Vector4End, ExtendedCurveValue);
        }
        return default(T);
    }
}
