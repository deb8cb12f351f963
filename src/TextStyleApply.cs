/*
 * Copies a TextStyle onto the Text on the same object each time the component is enabled, in edit
 * mode too, and rebuilds the shadow effects from scratch. In play mode the component removes
 * itself after a successful apply, so the style is applied once per run.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class TextStyleApply : MonoBehaviour
{
    public TextStyle textStyle;
    public bool overrideAlign = true;
    public bool overrideFontSize = true;

    void OnEnable()
    {
        applyStyle();
    }

    public void applyStyle()
    {
        // When the style or its font is missing, nothing changes and the component stays in place.
        if (!textStyle || !textStyle.font) return;

        Text txt = GetComponent<Text>();
        txt.font = textStyle.font;
        txt.fontStyle = textStyle.fontStyle;
        if (overrideFontSize)
            txt.fontSize = textStyle.fontSize;
        txt.color = textStyle.textColor;
        if (overrideAlign)
            txt.alignment = textStyle.textAnchor;

        // Outline derives from Shadow, so this removes old outlines too and stops effects piling
        // up on each apply; Destroy is not allowed in edit mode, so DestroyImmediate is used
        // there.
        foreach (Shadow s in GetComponents<Shadow>())
        {
            if (Application.isPlaying)
                Destroy(s);
            else
                DestroyImmediate(s);
        }

        if (textStyle.enableShadow)
        {
            Shadow shadow = gameObject.AddComponent<Shadow>();
            shadow.effectColor = textStyle.shadowColor;
            shadow.effectDistance = new Vector2(textStyle.shadowDistanceX, textStyle.shadowDistanceY);
        }

        if (textStyle.enableOutline)
        {
            Outline outline = gameObject.AddComponent<Outline>();
            outline.effectColor = textStyle.outlineColor;
            outline.effectDistance = new Vector2(textStyle.outlineDistanceX, textStyle.outlineDistanceY);
        }

        if (Application.isPlaying)
            Destroy(this);
    }
}
