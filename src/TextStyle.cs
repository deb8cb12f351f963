/*
 * Asset holding reusable Text settings; TextStyleApply copies them onto a Text and adds the shadow
 * or outline effects that are enabled.
 */
using UnityEngine;

public class TextStyle : ScriptableObject
{
    [Header("Font")]
    public Font font;
    public int fontSize = 24;
    public FontStyle fontStyle;
    public Color textColor = Color.white;
    public TextAnchor textAnchor;

    [Header("Shadow")]
    public bool enableShadow;
    public Color shadowColor = new Color(0, 0, 0, 0.5f);
    /// <summary>
    /// X and Y form the effect distance, so the defaults offset one unit right and one unit down.
    /// </summary>
    public float shadowDistanceX = 1;
    public float shadowDistanceY = -1;

    [Header("Outline")]
    public bool enableOutline;
    public Color outlineColor = new Color(0, 0, 0, 0.5f);
    public float outlineDistanceX = 1;
    public float outlineDistanceY = -1;
}
